/*
 * Keeps the tax-break popup in step with runner state. The multiplier and timer texts follow
 * runner streams, and the duration text is set once. The extend description's cap depends on
 * whether the active news event is top-up deliveries, and the active and inactive buttons swap as
 * the event turns on and off. TryShowAd either raises the runner's tutorial fallback or shows the
 * tax-break ad.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;

public class TaxBreaksPopupManager : MonoBehaviour
{
	[Inject] private GameSettings gameSettings;
    [Inject] private LocalizationService localization;
    [Inject] private TaxbreakRunner taxbreakRunner;
    [Inject] private Economies economies;
    [Inject] private PlayerData playerData;
    [Inject] private AdService adService;
    [Inject] private UIState uiState;
    [Inject] private NewsEventRunner NewsRunner;

    public Text InActiveMultiplier;
    public Text InActiveDuration;
    public Text TaxbreakMultiplierText;
    public Text TaxbreakExtendPopupTimerText;
    public Text TaxbreakExtendPopupDescriptionText;
    public GameObject TaxbreakActiveButton;
    public GameObject TaxbreakInActiveButton;

    [Inject]
    void Init()
    {
        // Initial states
        taxbreakRunner.TaxbreakProfitMultiplierText.SubscribeToText(InActiveMultiplier).AddTo(this);
        taxbreakRunner.TaxbreakProfitMultiplierText.SubscribeToText(TaxbreakMultiplierText).AddTo(this);

        // Constant duration
        InActiveDuration.text = localization.Text("taxbreaks.duration.short", TaxBreaksWorldManager.hours(gameSettings.TaxbreakDuration));

        // DistinctUntilChanged rebuilds the text only when the top-up flag flips. During a top-up
        // event the news-event cap replaces the normal maximum duration.
        NewsRunner.ActiveNewsEvent.Select(newsEvent => newsEvent.NewsType == NewsEventType.TopUpDeliveries).DistinctUntilChanged()
            .Select(topUp => !topUp
                ? localization.Text("taxbreaks.extend.description", TaxBreaksWorldManager.hours(gameSettings.TaxbreakExtendTime), TaxBreaksWorldManager.hours(gameSettings.TaxbreakMaxDuration))
                : localization.Text("taxbreaks.extend.description", TaxBreaksWorldManager.hours(gameSettings.TaxbreakExtendTime), TaxBreaksWorldManager.hours(gameSettings.NewsEventTaxbreakMaxDuration)))
            .SubscribeToText(TaxbreakExtendPopupDescriptionText)
            .AddTo(this);

        // UI States
        taxbreakRunner.TaxbreakEventOn.Subscribe(isOn =>
        {
            // Exactly one of the two buttons is visible at a time.
            TaxbreakActiveButton.SetActive(isOn);
            TaxbreakInActiveButton.SetActive(!isOn);
        }).AddTo(this);

        taxbreakRunner.TimerText.SubscribeToText(TaxbreakExtendPopupTimerText).AddTo(this);

    }

    public void TryShowAd()
    {
        // FindIndex gives -1 when no goal has this ID, and the step compared against is then 0.
        var tutorialStep = economies.PlayerGoals.FindIndex(goal => goal.ID == "Taxbreaks1");
        // For example, if "Taxbreaks1" is at index 4, player step 5 with no ad ready
        // force-notifies the runner flag, so subscribers fire even if it is already true. Any
        // other case shows the ad.
        if (playerData.TutorialStep.Value == tutorialStep + 1 && !adService.AdReady.Value)
        {
            taxbreakRunner.TutorialStartWhenAdNotReady.SetValueAndForceNotify(true);
        }
        else
        {
            adService.ShowAd(AdPlacement.taxbreak);
        }
    }
    /// <summary>
    /// Posts the localized not-available notice.
    /// </summary>
    public void NotAvailable() => uiState.Notifications.OnNext(localization.Text("DeliveriesNotAvailable.text"));
}
