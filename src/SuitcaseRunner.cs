/*
 * Counts found suitcases in PlayerData.UnopenedSuitcases. Opening one moves it to the lifetime
 * count and switches the menu to the chosen opening sequence. BuildingUpgradeFound is only a
 * channel that others emit on and subscribe to.
 */
using System;
using UniRx;
using Zenject;

/// <summary>Suitcases found wait unopened until the player opens them one at a time.</summary>
public class SuitcaseRunner
{
    [Inject] private PlayerData playerData;
    [Inject] private UIState uiState;

    public IObservable<bool> HasSuitcases;
    public Subject<SuitcaseSource> SuitcasesFound = new Subject<SuitcaseSource>();
    public Subject<BuildingUpgrade> BuildingUpgradeFound = new Subject<BuildingUpgrade>();

    [Inject]
    void Init()
    {
        // HasSuitcases emits on each change of the count, so it can repeat the same value.
        HasSuitcases = playerData.UnopenedSuitcases.Select(n => n > 0);
        SuitcasesFound.Subscribe(_ => playerData.UnopenedSuitcases.Value += 1);
    }

    public void StartOpeningSequenceNormal()
    {
        OpenOne(Menu.SuitcaseOpening);
    }

    public void StartOpeningSequenceTutorial()
    {
        OpenOne(Menu.TutorialFirstBriefcase);
    }

    void OpenOne(Menu sequence)
    {
        // The count is decremented with no lower bound, so open a suitcase only while HasSuitcases
        // is true.
        playerData.UnopenedSuitcases.Value -= 1;
        playerData.LifetimeSuitcases.Value += 1;
        uiState.MenuOpen.Value = sequence;
    }
}

public class BuildingUpgrade
{
    public BuildingState BuildingState;
}
