/*
 * Runs the building-upgrade sequence for each upgrade the suitcase runner reports, except upgrades
 * to a platinum level. Each such upgrade drives three subscriptions. The first sets the
 * showing-sequence flag, places before and after icons under the two nodes and activates this
 * object. The other two fill the title and multiplier texts. SequenceComplete clears the flag,
 * hides the object and destroys the icons. New icon pairs are added on every upgrade and are
 * removed only by SequenceComplete.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;

public class StructureUpgradeSequenceManager : MonoBehaviour
{
    [Inject] private GameInstantiator instantiator;
    [Inject] private LocalizationService localization;
    [Inject] private BlueprintLevels blueprintlevels;
    [Inject] private SuitcaseRunner sRunner;
    [Inject] private UIState uiState;

    public GameObject OldBuildingNode;
    public GameObject NewBuildingNode;
    public Text UpgradeValue;
    public Text BusinessUpgradedText;

    [Inject]
    void Init()
    {
        // The subscriptions below each attach their own chain, so the platinum filter and the
        // state selection run once per subscriber for every upgrade.
        var ActiveSequence = sRunner.BuildingUpgradeFound.Where(p => !blueprintlevels.CurrentLevel(p.BuildingState.Level.Value).isPlatinumLevel()).Select(current => current.BuildingState);
        ActiveSequence.Subscribe(state =>
        {
            uiState.ShowingSequence.Value = true;
            Building building = state.Building;
            int buildingLevel = state.Level.Value;
            // The before icon uses the previous visual level and the after icon uses the current
            // one, both taken from the blueprint level for the building's level.
            GameObject BuildingIconBefore = instantiator.Instantiate(IconPath(building, blueprintlevels.CurrentLevel(buildingLevel).PreviousVisualLevel()));
            BuildingIconBefore.transform.SetParent(OldBuildingNode.transform, false);
            GameObject BuildingIconAfter = instantiator.Instantiate(IconPath(building, blueprintlevels.CurrentLevel(buildingLevel).CurrentVisualLevel()));
            BuildingIconAfter.transform.SetParent(NewBuildingNode.transform, false);
            gameObject.SetActive(true);
        }).AddTo(this);
        // The building's name is localized first from "businessName." plus its id, then passed as
        // the argument of the title text.
        ActiveSequence.Select(state => localization.Text("business.Upgraded.Title", localization.Text("businessName." + state.Building.id))).SubscribeToText(BusinessUpgradedText).AddTo(this);

        // The profit multiplier of the new level is formatted into the value text.
        ActiveSequence.Select(state => blueprintlevels.CurrentLevel(state.Level.Value).ProfitMultiplier).Select(multiplier => localization.Text("business.Upgraded.Value", multiplier)).SubscribeToText(UpgradeValue).AddTo(this);
    }

    /// <summary>
    /// For category 2, id "Farm" and level 3, this builds
    /// "StructuresUI/StructureIcons/Category2/Farm/FarmLvl3".
    /// </summary>
    public static string IconPath(Building building, int level)
    {
        return "StructuresUI/StructureIcons/"
               + "Category" + building.category + "/"
               + building.id + "/"
               + building.id + "Lvl" + level;
    }
    /// <summary>
    /// Same layout under the grayscale folder, always at level 1.
    /// </summary>
    public static string IconPathLocked(Building building)
    {
        return "StructuresUI/StructureIconsGrayscale/"
               + "Category" + building.category + "/"
               + building.id + "/"
               + building.id + "Lvl1";
    }
    /// <summary>
    /// Clears the flag and hides the panel before destroying both icon nodes.
    /// </summary>
    public void SequenceComplete()
    {
        uiState.ShowingSequence.Value = false;
        gameObject.SetActive(false);
        // Destroy the icons and notify their children
        OldBuildingNode.DestroyAndNotifyChildren();
        NewBuildingNode.DestroyAndNotifyChildren();
    }
}
