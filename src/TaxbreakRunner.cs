/*
 * Runs the tax break timer in seconds. A taxbreak ad watch, or the tutorial flag turning true,
 * starts the break or extends it, capped by the maximum. A once-a-second interval counts the timer
 * down to 0, and the observables derive the on flag and the texts from it. Both subscriptions are
 * tied to the Root object.
 */
using System;
using UniRx;
using UnityEngine;
using Zenject;

/// <summary>
/// A tax break runs for TaxbreakDuration after an ad for it; another ad extends a running one by
/// TaxbreakExtendTime, up to the maximum. Its seconds left count down once a second.
/// </summary>
public class TaxbreakRunner
{
    [Inject] private GameSettings gameSettings;
    [Inject] private AdService ads;
    [Inject] private NewsEventRunner newsRunner;
    [Inject] private LocalizationService localization;
    [Inject(Id = "Root")] private GameObject root;

    public FloatReactiveProperty TaxbreakTimer = new FloatReactiveProperty(0);
    public ReactiveProperty<bool> TutorialStartWhenAdNotReady = new ReactiveProperty<bool>(false);
    public IObservable<bool> TaxbreakEventOn;
    public IObservable<string> TimerText;
    public IObservable<string> TaxbreakProfitMultiplierText;

    [Inject]
    void Init()
    {
        // DistinctUntilChanged emits only when the break turns on or off, not on every tick.
        TaxbreakEventOn = TaxbreakTimer.Select(t => t > 0).DistinctUntilChanged();
        // For example, 14400 s formats as "04:00:00".
        TimerText = TaxbreakTimer.Select(t => TimeSpan.FromSeconds(t).ToString(@"hh\:mm\:ss"));
        // The multiplier text is formatted once and emitted once, because it does not follow the
        // timer.
        TaxbreakProfitMultiplierText = Observable.Return(localization.Text("taxbreaks.multiplier", gameSettings.TaxbreakProfitMultiplier));

        // An ad watch for another placement is ignored, and a tutorial flag going back to false
        // does not start a break.
        ads.AdsWatched.Where(w => w.placement == AdPlacement.taxbreak).Select(_ => true)
            .Merge(TutorialStartWhenAdNotReady.Where(start => start))
            .Subscribe(_ => StartOrExtend())
            .AddTo(root);
        // The interval keeps ticking, but the timer changes only while it is positive; Mathf.Max
        // stops it at 0 instead of letting it go negative.
        Observable.Interval(TimeSpan.FromSeconds(1))
            .Where(_ => TaxbreakTimer.Value > 0)
            .Subscribe(_ => TaxbreakTimer.Value = Mathf.Max(0f, TaxbreakTimer.Value - 1))
            .AddTo(root);
    }

    void StartOrExtend()
    {
        // While a TopUpDeliveries news event is active, the cap rises from 12 to 24 hours.
        float max = newsRunner.ActiveNewsEvent.Value.NewsType == NewsEventType.TopUpDeliveries
            ? gameSettings.NewsEventTaxbreakMaxDuration
            : gameSettings.TaxbreakMaxDuration;
        // A running break is extended and an expired one restarts. For example, with 3600 s left,
        // the timer becomes 3600 + 14400 = 18000, which is under the 43200 cap.
        float time = TaxbreakTimer.Value > 0 ? TaxbreakTimer.Value + gameSettings.TaxbreakExtendTime : gameSettings.TaxbreakDuration;
        TaxbreakTimer.Value = Mathf.Min(max, time);
    }
}

public class TaxBreaksWorldManager
{
    public static float hours(float seconds)
    {
        // Converts seconds to hours, for example 7200 s to 2.
        return seconds / 3600f;
    }
}

public class NewsEventRunner
{
    public ReactiveProperty<NewsEvent> ActiveNewsEvent = new ReactiveProperty<NewsEvent>(new NewsEvent { NewsType = NewsEventType.None });
}

public class NewsEvent
{
    public NewsEventType NewsType;
}
