/*
 * Waits one second after each found suitcase, then starts a slerp from the source's transform and
 * posts a localized notification whose key ends with the source. Both chains end when this object
 * is destroyed.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;

public class SuitcaseFoundManager : MonoBehaviour
{
    [Inject] private SuitcaseRunner suitcaseRunner;
    [Inject] private LocalizationService localization;
    [Inject] private UIState uiState;

    public Transform AdSource;
    public SlerpManager slerps;


    [Inject]
    void Init()
    {
        var delayedSuitcasesFound = suitcaseRunner.SuitcasesFound.Delay(TimeSpan.FromSeconds(1f)).TakeUntilDestroy(this);
        delayedSuitcasesFound.Select(s => sourceToTransform(s)).Subscribe(source =>
        {
            slerps.SlerpFromHud(source.position);
        });

        delayedSuitcasesFound.Select(s => "Suitcase.Found.From" + s)
            .Select(key => localization.Text(key))
            .Subscribe(message =>
            {
                uiState.Notifications.OnNext(message);
            });
    }

    /// <summary>
    /// Returns AdSource for every source value.
    /// </summary>
    Transform sourceToTransform(SuitcaseSource source)
    {

        return AdSource;
    }

}
