/*
 * Runs a timed carnival event built from UniRx streams. A countdown timer is set to full duration
 * by a carnival-placement ad or the tutorial trigger, and the timer turning positive or reaching
 * zero drives start and end signals. Those signals reset counters, open and close the menu, and
 * pay rewards. During each event, coin collects from all economy runners are summed and counted as
 * taps. Taps crossing fractions of an estimated maximum unlock configured boosters, which set a
 * profit multiplier or add gems. Every public stream is built in Init, so injection must finish
 * before anything subscribes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenject;
using UniRx;
using UnityEngine;

public class CarnivalRunner  {
    [Inject] private PlayerData playerData;
    [Inject(Id = "Root")] private GameObject root;
    [Inject] private UIState uiState;
    [Inject] private GameSettings gameSettings; 
    [Inject] private AdService ads; 
    [Inject] private GameService gameService; 
    [Inject] private FrequencyCaps AdCaps; 
    [Inject] private Economies economies;

    /// <summary>
    /// Seconds left in the current event; any value above zero counts as the event running.
    /// </summary>
    public FloatReactiveProperty CarnivalTimer = new FloatReactiveProperty(0);
    public ReactiveProperty<bool> CarnivalEventOn;
    public IObservable<bool> CarnivalStarts;
    public IObservable<bool> CarnivalEnds;
    ReactiveProperty<Big.BigDouble> coinsCollected = new ReactiveProperty<Big.BigDouble>(0);
    public ReadOnlyReactiveProperty<Big.BigDouble> MoneyCollected;
    public IObservable<int> Taps;
    public ReactiveProperty<float> ProfitMultiplier;
    public ReactiveProperty<int> GemsClaimed;
    public ReactiveProperty<CarnivalBooster> NextMilestone;
    public IObservable<CarnivalBooster> MilestoneReached;
    public ReactiveProperty<long> MaxTaps;
    public IObservable<bool> CarnivalAvailable;
    /// <summary>
    /// Wraps a never-firing stream, so only assigning its Value starts an event at full duration.
    /// </summary>
    public ReactiveProperty<bool> TutorialStartWhenAdNotReady = Observable.Never<bool>().ToReactiveProperty();
    /// <summary>
    /// Emitted at each start so the milestone chain restarts from a neutral multiplier of 1 at
    /// trigger point zero.
    /// </summary>
    private CarnivalBooster ZeroBooster = new CarnivalBooster() {
        Type = CarnivalBoosterType.Multiplier,
        TriggerPoint = 0f,
        Amount = 1
    };
    public ReadOnlyReactiveProperty<List<CarnivalBooster>> CarnivalBoosters;
    [Inject]
    void Init() {
        CarnivalTimer.Value = 0f;
        // DistinctUntilChanged makes starts and ends fire once per transition instead of on every
        // one-second tick.
        CarnivalEventOn = CarnivalTimer
            .Select(t => t > 0)
            .DistinctUntilChanged()
            .ToReactiveProperty();
        // Milestones take the first entry and then the first with a higher TriggerPoint, so list
        // order sets which boosters are reachable.
        CarnivalBoosters = playerData.IAPBetterCarnivalBoosters.Select(better => {
            if(better) return gameSettings.BetterCarnivalBoosters;
            else return gameSettings.DefaultCarnivalBoosters;
         }).ToReadOnlyReactiveProperty();
        
        //Handle Timer
        Observable.Interval(System.TimeSpan.FromSeconds(1))
            .Where(_ => CarnivalEventOn.Value)
            .Select(_ => Mathf.Max(0f, CarnivalTimer.Value - 1))
            .Subscribe(t => CarnivalTimer.Value = t)
            .AddTo(root);
        // Setting full duration while an event runs extends it without a new start, because
        // CarnivalEventOn stays true.
        ads.AdsWatched
            .Where(w => w.placement == AdPlacement.carnival)
            .Subscribe(_ => CarnivalTimer.Value = gameSettings.CarnivalDuration)
            .AddTo(root);
        TutorialStartWhenAdNotReady
            .Subscribe(_ => CarnivalTimer.Value = gameSettings.CarnivalDuration)
            .AddTo(root);
        //Handle Refreshing
        CarnivalStarts = CarnivalEventOn
            .Where(isOn => isOn);
        CarnivalStarts
            .Subscribe(_ => {
                playerData.LifetimeCarnivals.Value += 1;
                playerData.CarnivalsUntilPrestige.Value += 1;
                Debug.Log("Carnival Starts");
            })
            .AddTo(root);
        CarnivalStarts
            .Subscribe(_ => {
                uiState.MenuOpen.Value = Menu.CarnivalEvent;
            })
            .AddTo(root);
        // Each start switches to a fresh wait for the timer to go off, giving one end per event.
        CarnivalEnds = CarnivalStarts
            .Select(_ => CarnivalEventOn.Where(isOn => !isOn))
            .Switch();

        CarnivalEnds.Subscribe(_ => uiState.CloseMenus("CarnivalEnded")).AddTo(root);

        //Handle Boosters
        CarnivalStarts.Subscribe(_ => coinsCollected.Value = 0).AddTo(root);
        // Each start subscribes anew to the merged collects, which complete at CarnivalEnds.
        var collection = CarnivalStarts.SelectMany(_ => collectsDuringEvent());
        collection.Subscribe(m => coinsCollected.Value += m).AddTo(root);

        // Summed over active plots at start, then scaled and truncated: two plots at 75 with a
        // multiplier of 0.5 give 150 × 0.5 = 75.
        MaxTaps = CarnivalStarts
            .Select(_ => gameService.EconomyRunners.Values
                .Where(r => r.myState.Active.Value)
                .Aggregate(0f, (accu, r) => accu + expectedMaxTapsForPlot(r)))
            .Select(t => t * gameSettings.CarnivalMaxTapsMultiplier)
            .Select(t => (long)t)
            .ToReactiveProperty();

        // Starts at 0, then counts each collect; it subscribes to the collects separately from the
        // coin sum.
        Taps = CarnivalStarts
            .SelectMany(_ => 
                Observable
                .Return(0)
                .Concat(
                    collectsDuringEvent()
                    .Scan(0, (int accu, Big.BigDouble collect) => accu + 1)
                )
            );
        // Resets to the first booster at each start and once when built.
        NextMilestone = CarnivalStarts
            .Merge(Observable.Return(true))
            .Select(next => 
                CarnivalBoosters.Value.First()
            ).ToReactiveProperty();
            
        // Fires when taps reach TriggerPoint × MaxTaps: TriggerPoint 0.5 with MaxTaps 75 first
        // passes at tap 38. DistinctUntilChanged drops repeats until NextMilestone advances.
        MilestoneReached = Taps
            .Where(t => t >= NextMilestone.Value.TriggerPoint * MaxTaps.Value )
            .Select(_ => NextMilestone.Value)
            .Merge(
                CarnivalStarts.Select(_ => ZeroBooster)
            )
            .DistinctUntilChanged()
            .ToSequentialReadOnlyReactiveProperty();
        // When no booster has a higher trigger point, NextMilestone keeps the last one.
        MilestoneReached
            .Select(m => CarnivalBoosters.Value.FirstOrDefault(c => c.TriggerPoint > m.TriggerPoint))
            .Where(booster => booster != null)
            .Subscribe(b => NextMilestone.Value = b)
            .AddTo(root);
        // Each multiplier booster replaces the previous value rather than compounding it.
        ProfitMultiplier = MilestoneReached
            .Where(m => m.Type == CarnivalBoosterType.Multiplier)
            .Select(m => m.Amount)
            .Merge(
                //reset on carnival start
                CarnivalStarts.Select(_ => 1f)
            ).ToReactiveProperty(1f);
            
        GemsClaimed = new ReactiveProperty<int>(0);
        // Gem boosters add to the running total, which returns to 0 at each start.
        MilestoneReached
            .Where(m => m.Type == CarnivalBoosterType.Gems)
            .Select(m => GemsClaimed.Value + (int)m.Amount)
            .Merge(
                //reset on carnival start
                CarnivalStarts.Select(_ => 0)
            )
            .Subscribe(a => GemsClaimed.Value = a)
            .AddTo(root);

        // The current multiplier applies to all coins collected in the event, including those
        // gathered before it was reached.
        MoneyCollected = coinsCollected.CombineLatest(
            ProfitMultiplier,
            (a, b) => a*b
        ).ToReadOnlyReactiveProperty();

        //Give Rewards
        CarnivalEnds
            .Delay(TimeSpan.FromSeconds(1.5))
            .Subscribe(_ => {
            // Runs 1.5 seconds after the end, so it pays the values held at that moment.
            gameService.AddFundsGold(MoneyCollected.Value);
            gameService.AddFundsGems(GemsClaimed.Value, "carnivalReward");
        }).AddTo(root);
        // FindIndex returns -1 when no goal matches.
        int tutorialStep = economies.PlayerGoals.FindIndex(0, goal => goal.ID == "Carnival1");
        // Available when an ad is ready and not capped once past the tutorial step, or always at
        // that exact step.
        CarnivalAvailable = ads.AdReady.CombineLatest(
            AdCaps.placementEnabledByCapping(AdPlacement.carnival), 
            (r, cp) => r && cp)
            .CombineLatest(
                playerData.TutorialStep, 
                (isOn, step) => (isOn && step >= tutorialStep) || step == tutorialStep
            )
            .DistinctUntilChanged();

        // Handle Reset on Application Resume
        Observable.EveryApplicationPause()
            .Where(p => !p)
            .Subscribe(_ => {
                // Resuming from a pause zeroes the timer, which ends any running event.
                CarnivalTimer.Value = 0f;
            }).AddTo(root);
    }
    /// <summary>
    /// Merges every runner's MoneyCollects into one stream; LINQ Aggregate without a seed throws on
    /// an empty runner collection.
    /// </summary>
    IObservable<Big.BigDouble> collectsDuringEvent()
            => gameService.EconomyRunners.Values
                .Select(e => e.MoneyCollects.AsObservable())
                .Aggregate((a, b) => Observable.Merge(a, b))
                .TakeUntil(CarnivalEnds);
    private float expectedMaxTapsForPlot(LotEconomyRunner r) {
        // Taps per plot are the duration times the lower of the per-second cap and the rounds per
        // second, a second's ticks divided by the round length in ticks. With a duration of 30, a
        // cap of 5 and a round length of 4000000, that gives 30 × min(5, 2.5) = 75.
        return gameSettings.CarnivalDuration *
             Mathf.Min(
                gameSettings.CarnivalMaxTapsPerSecondsPerPlot,
                TimeSpan.TicksPerSecond /r.fullRoundLength.Value);
    }
}
public enum CarnivalBoosterType {
    Multiplier,
    Gems
}
/// <summary>
/// TriggerPoint is a fraction of MaxTaps; Amount is either the multiplier or the gem count,
/// depending on Type.
/// </summary>
public class CarnivalBooster {
    public CarnivalBoosterType Type;
    public float TriggerPoint;
    public float Amount;
}
