/*
 * Decides reactively whether each ad placement may be shown, using per-placement caps loaded from
 * a TSV resource. Caps change with lifetime minutes played; `RangeChanges` re-emits on each
 * session change and at later tier start minutes. A placement is enabled only while today's watch
 * count is below the current cap and its cooldown since the last watch has passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Zenject;

public class FrequencyCaps {

    private const string FILE = "Ads/frequencies";

    [Inject] private BaseData baseData;
    [Inject(Id = "Root")] private GameObject root;
    [Inject] private AdService Ads;
    [Inject] private SessionService sessionService;
    [Inject] private TimeService timeService;

    public IObservable<long> RangeChanges;
    private IObservable<bool> todaysAdsChanges;
    private IObservable<IEnumerable<AdPlacement>> placementsForCapping;

    private Dictionary<AdPlacement, List<FrequencyCapOfStartingMinute>> capData;
    private IEnumerable<long> capStartMinutes;

    #region Init

    [Inject]
    void Init() {
        capData = parse();
        // All placements are parsed from the same rows, so the first entry's start minutes serve
        // for every placement; at least one placement column must exist or `First` throws.
        capStartMinutes = capData.First().Value.Select(c => c.startingMinute);
        // One frame after each session number change, lifetime play time is converted to minutes,
        // and `Switch` drops the timers scheduled from the previous session.
        RangeChanges = baseData.SessionNumber.DelayFrame(1)
                .Select(_ => (int)TimeSpan.FromTicks(sessionService.TicksPlayedInLifetime()).TotalMinutes)
                .Select(minutes => frequencyTriggers(minutes)).Switch();
        todaysAdsChanges = adWatchedChangesAndDailyResets();
        placementsForCapping = todaysAdsChanges.Select(_ => watchedAdsToday());
    }
    #endregion
    #region Parse
    public static Dictionary<AdPlacement, List<FrequencyCapOfStartingMinute>> parse() {
        var data = TSVParser.parser.parseResource(FILE);
        var dict = new Dictionary<AdPlacement, List<FrequencyCapOfStartingMinute>>();
        // The first row holds column headers; headers that do not parse as an `AdPlacement` are
        // dropped.
        List<PlacementIndex<int, AdPlacement>> placementIndexes = data.First().Select((name, i) => new PlacementIndex<int, AdPlacement>(i, parsePlacement(name))).Where(p => p.placement != AdPlacement.none).ToList();
        // The header row and the row after it are skipped before data rows are read.
        data = data.Skip(2);
        placementIndexes.ForEach(p => {
            // Column 0 gives the tier's start minute. A placement's own column gives its cooldown
            // in minutes, and the next column gives its cap size, with 100 as the default.
            var list = data.Select(row => new FrequencyCapOfStartingMinute(row.asLong(0, _ => 0), new FrequencyCap(row.asCustom(p.index, v => TimeSpan.FromMinutes(Int64.Parse(v)), _ => TimeSpan.FromSeconds(0)), row.asLong(p.index + 1, _ => 100)))).ToList();
            dict[p.placement] = list;
        });
        return dict;
    }

    private static AdPlacement parsePlacement(string placement) {
        try {
            return (AdPlacement)Enum.Parse(typeof(AdPlacement), placement);
        } catch (Exception) {
            return AdPlacement.none;
        }
    }

    #endregion
    #region Requestable
    // emits the starting minute now and each later frequency start minute once it is reached
    private IObservable<long> frequencyTriggers(long startingMinutes) {
        // Assumes ascending start minutes. For example, with starts 0, 30 and 60 and
        // `startingMinutes` 40, the differences are -40, -10 and 20. Only 20 survives `SkipWhile`,
        // so 60 is emitted after 20 minutes.
        IEnumerable<IObservable<long>> list = capStartMinutes.Select(minutes => minutes - startingMinutes).SkipWhile(m => m <= 0).Select(delayMinutes => TimeSpan.FromMinutes(delayMinutes)).Select(span => Observable.Return(startingMinutes + (long)span.TotalMinutes).Delay(span));
        return Observable.Return(startingMinutes).Concat(list.Merge());
    }
    #endregion
    #region History
    public IObservable<bool> adWatchedChangesAndDailyResets() {
        var now = new DateTime(timeService.NowTicks());
        TimeSpan untilNextDay = now.Date.Add(TimeSpan.FromDays(1)).Subtract(now);
        IObservable<bool> adWatchChanged = baseData.AdsWatched.ObserveCountChanged(true).Select(_ => true);
        // Fires at once, again at the next local midnight, and then every 24 hours.
        IObservable<long> newDayTrigger = Observable.Return(0L).Concat(Observable.Return(untilNextDay.Ticks).Delay(untilNextDay)).Concat(Observable.Interval(TimeSpan.FromDays(1)));
        return Observable.Merge(newDayTrigger.Select(_ => true), adWatchChanged);
    }

    IEnumerable<AdPlacement> watchedAdsToday() {
        var todayTime = new DateTime(timeService.NowTicks());
        long startOfToday = todayTime.Date.Ticks;
        return baseData.AdsWatched.Where(h => h.time >= startOfToday).Select(h => h.placement);
    }
    #endregion
    public IObservable<bool> placementEnabledByCapping(AdPlacement placement) {
        IObservable<IEnumerable<AdPlacement>> hasPlacement = placementsForCapping.Select(l => l.Where(p => p == placement));
        IObservable<int> amountChanges = hasPlacement.Select(Enumerable.Count);
        IObservable<FrequencyCap> capChanges = RangeChanges.Select(t => CurrentCap(t, placement));
        IObservable<bool> byAmount = amountChanges.CombineLatest(capChanges, (int amount, FrequencyCap cap) => amount < cap.capSize).StartWith(true);

        // If the placement was never watched, `LastOrDefault` yields `DateTime.MinValue`, so its
        // cooldown has already passed.
        IObservable<DateTime> lastWatch = baseData.AdsWatched.ObserveCountChanged(true).Select(_ => baseData.AdsWatched.Where(h => h.placement == placement).Select(h => new DateTime(h.time)).LastOrDefault());
        IObservable<bool> cooldown = capChanges.CombineLatest(lastWatch, (caps, watched) => {
            DateTime readyTime = watched.Add(caps.coolDown);
            TimeSpan remaining = readyTime.Subtract(new DateTime(timeService.NowTicks()));
            IObservable<bool> ready = Observable.Return(remaining.TotalSeconds <= 0);
            // While the cooldown is running, this emits false and then true once `remaining`
            // elapses.
            return remaining.TotalSeconds <= 0 ? ready : ready.Concat(Observable.Return(true).Delay(remaining));
        }).Switch().StartWith(true);
        return byAmount.CombineLatest(cooldown, (l, r) => {
            return l && r;
        }).DistinctUntilChanged();
    }


    #region query
    public FrequencyCap CurrentCap(long minutesPlayed, AdPlacement placement) {
        // Picks the last tier whose start minute has been reached. For example, with starts 0, 30
        // and 60 and 45 minutes played, the tier starting at 30 is chosen. If no tier has started
        // yet, the first tier is used.
        return capData[placement].TakeWhile(p => p.startingMinute <= minutesPlayed).LastOr(() => capData[placement].First()).frequencyCap;
    }
    #endregion
}
