/*
 * Drives the carnival event and its ad frequency caps through a scene booted for each test, taking
 * every service from that scene's container and moving the engine clock forward so timers and
 * frames pass. The tests act as a player or the host would: they show ads, push money into a lot's
 * stream, set player, tutorial and ad-network values and pause the engine. Then they read the
 * reactive values that the carnival runner, player data, UI state and caps expose. The cap tests
 * either rebuild the game after moving the clock or preset the minutes already played, so a new
 * cap row or the daily reset comes within a short run.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using Xunit;
using Zenject;

public class CarnivalTests : EngineTest
{
    /// <summary>
    /// Replaced in the frequency-cap test after its second boot; the properties below resolve
    /// through it on every read, so they follow that replacement.
    /// </summary>
    DiContainer game;
    public CarnivalTests() => game = Scene.Boot().Container;
    CarnivalRunner Carnival => game.Resolve<CarnivalRunner>();
    PlayerData Player => game.Resolve<PlayerData>();
    Menu MenuOpen => game.Resolve<UIState>().MenuOpen.Value;

    /// <summary>
    /// Runs two frame times after showing the ad so that whatever the game does with it on later
    /// frames is in place before the caller checks.
    /// </summary>
    void WatchAd(AdPlacement placement)
    {
        game.Resolve<AdService>().ShowAd(placement);
        Engine.Run(2 * Engine.FrameTime);
    }

    /// <summary>
    /// Each tap pushes 10 into the lot's money stream, so the money and gold figures below are
    /// multiples of 10 per tap.
    /// </summary>
    void Tap(LotEconomyRunner lot, int taps)
    {
        for (int i = 0; i < taps; i++) lot.MoneyCollects.OnNext(10);
    }

    [Fact]
    public void AnAdRunsTheEventItsBoostersAndPaysOut()
    {
        var lot = game.Resolve<GameService>().EconomyRunners[0];
        lot.myState.Active.Value = true;
        WatchAd(AdPlacement.carnival);
        Assert.Equal(Menu.CarnivalEvent, MenuOpen);
        Assert.Equal(1, Player.LifetimeCarnivals.Value);
        // 30 s × min(5 taps/s, one round per 0.4 s) × 0.8
        Assert.Equal(60, Carnival.MaxTaps.Value);
        Engine.Run(2);
        // Two seconds of engine time take the 30-second timer to 28, so it counts down from 30.
        Assert.Equal(28, Carnival.CarnivalTimer.Value);

        // Through 14 taps the multiplier stays 1 and the 15th raises it to 2; the 300 collected is
        // 15 taps × 10 × 2, the whole total at the new multiplier rather than 140 plus 20.
        Tap(lot, 14);
        Assert.Equal(1f, Carnival.ProfitMultiplier.Value);
        Tap(lot, 1);
        Assert.Equal(2f, Carnival.ProfitMultiplier.Value);
        Assert.Equal(300, Carnival.MoneyCollected.Value.ToInt());
        // After 30 taps 5 gems are claimed, and after 60, the MaxTaps figure, 15 with the
        // multiplier at 3.
        Tap(lot, 15);
        Assert.Equal(5, Carnival.GemsClaimed.Value);
        Tap(lot, 30);
        Assert.Equal(3f, Carnival.ProfitMultiplier.Value);
        Assert.Equal(15, Carnival.GemsClaimed.Value);

        // The remaining 28 seconds end the event and close its menu; the 5 taps that follow add
        // nothing, as the payout below shows.
        Engine.Run(28);
        Assert.Equal(Menu.None, MenuOpen);
        Tap(lot, 5);
        // No gold 1.4 s after the end and 1800 at 1.6 s, so the payout lands between the two; 1800
        // is the 60 taps made during the event × 10 × the final multiplier 3.
        Engine.Run(1.4f);
        Assert.Equal(0, Player.Gold.Value.ToInt());
        Engine.Run(0.2f);
        Assert.Equal(1800, Player.Gold.Value.ToInt());
        Assert.Equal(15, Player.Gems.Value);

        // A second carnival starts from zero money and gems with the multiplier back at 1, so 14
        // taps give 140.
        WatchAd(AdPlacement.carnival);
        Assert.Equal(2, Player.LifetimeCarnivals.Value);
        Assert.Equal(0, Carnival.MoneyCollected.Value.ToInt());
        Assert.Equal(0, Carnival.GemsClaimed.Value);
        Tap(lot, 14);
        Assert.Equal(1f, Carnival.ProfitMultiplier.Value);
        Assert.Equal(140, Carnival.MoneyCollected.Value.ToInt());
    }

    [Fact]
    public void TheTutorialStartsItWithoutAnAdAndAResumeEndsIt()
    {
        // An ad for another placement leaves the carnival closed.
        WatchAd(AdPlacement.taxbreak);
        Assert.Equal(Menu.None, MenuOpen);
        // Setting this flag alone opens the event menu, with no ad shown.
        Carnival.TutorialStartWhenAdNotReady.Value = true;
        Assert.Equal(Menu.CarnivalEvent, MenuOpen);
        // Pausing and then resuming the engine closes the menu and turns the event off.
        Engine.Pause(true);
        Engine.Pause(false);
        Assert.Equal(Menu.None, MenuOpen);
        Assert.False(Carnival.CarnivalEventOn.Value);
    }

    [Fact]
    public void AvailabilityFollowsAdReadyTheCapAndTheTutorialStep()
    {
        bool available = false;
        // The subscription keeps available at the latest value, so each assert reads the state
        // right after the change above it.
        Carnival.CarnivalAvailable.Subscribe(a => available = a);
        // One frame runs first; at tutorial step 0 the carnival is unavailable.
        Engine.Step();
        Assert.False(available);
        // At step 1 it is available even with no ad loaded; from step 2 it needs a loaded ad.
        Player.TutorialStep.Value = 1;
        Assert.True(available);
        Ads.AdNetworks.AdLoaded.Value = false;
        Assert.True(available);
        Player.TutorialStep.Value = 2;
        Assert.False(available);
        Ads.AdNetworks.AdLoaded.Value = true;
        Assert.True(available);
        // Watching the carnival ad makes it unavailable until 600 seconds of engine time have
        // passed.
        WatchAd(AdPlacement.carnival);
        Assert.False(available);
        Engine.Run(600, 1);
        Assert.True(available);
    }

    [Fact]
    public void BetterBoostersOnlyWithThePurchase()
    {
        var settings = game.Resolve<GameSettings>();
        // Compared by reference: the runner hands out the settings' own booster lists and switches
        // to the better list once the purchase flag is set.
        Assert.Same(settings.DefaultCarnivalBoosters, Carnival.CarnivalBoosters.Value);
        Player.IAPBetterCarnivalBoosters.Value = true;
        Assert.Same(settings.BetterCarnivalBoosters, Carnival.CarnivalBoosters.Value);
        WatchAd(AdPlacement.carnival);
        // After an ad the first milestone is the first booster of the better list.
        Assert.Same(settings.BetterCarnivalBoosters[0], Carnival.NextMilestone.Value);
    }

    [Fact]
    public void ShippedFrequencyCapsDisableByCountAndCooldownUntilTheNextDay()
    {
        // Persistent data goes to a new, empty temporary folder before the rebuild below.
        Application.persistentDataPath = System.IO.Directory.CreateTempSubdirectory().FullName;
        ((UnbiasedTimeService)game.Resolve<TimeService>()).SyncFromServerTime(System.DateTime.UtcNow.Date.AddMinutes(-40).Ticks);
        Engine.Reset();
        game = Scene.Boot().Container;
        var caps = game.Resolve<FrequencyCaps>();
        bool enabled = false;
        caps.placementEnabledByCapping(AdPlacement.carnival).Subscribe(e => enabled = e);
        Engine.Step();
        // Each pass: enabled, one watch disables it, still off at 599 s and on again by 601 s, so
        // each cooldown ends between the two; the three passes take about 30 minutes.
        for (int watch = 1; watch <= 3; watch++)
        {
            Assert.True(enabled);
            WatchAd(AdPlacement.carnival);
            Assert.False(enabled);
            Engine.Run(599, 1);
            Assert.False(enabled);
            Engine.Run(2, 1);
        }
        // After the third watch the cooldown is over yet it stays off, so the count cap holds it,
        // 3 below 60 minutes as the next test checks.
        Assert.False(enabled);
        // Midnight comes at 40 minutes played, before the next cap row at 60.
        Engine.Run(600, 1);
        Assert.True(enabled);
    }

    [Fact]
    public void TheCapRowFollowsMinutesPlayedAndBadCellsTakeFallbacks()
    {
        // Counts 59 minutes as already played when the caps pick their row.
        game.Resolve<BaseData>().TicksPlayedBefore = System.TimeSpan.FromMinutes(59).Ticks;
        var caps = game.Resolve<FrequencyCaps>();
        var minutes = new System.Collections.Generic.List<long>();
        caps.RangeChanges.Subscribe(minutes.Add);
        // Within two frames the caps report minute 59 once, and the carnival cap size there is 3.
        Engine.Run(2 * Engine.FrameTime);
        Assert.Equal(new long[] { 59 }, minutes);
        Assert.Equal(3, caps.CurrentCap(minutes.Last(), AdPlacement.carnival).capSize);
        // 61 more seconds pass the 60-minute mark, which brings exactly one more report, 60, and a
        // cap size of 5.
        Engine.Run(61, 1);
        Assert.Equal(new long[] { 59, 60 }, minutes);
        Assert.Equal(5, caps.CurrentCap(minutes.Last(), AdPlacement.carnival).capSize);
        // A taxbreak row at minute 240 is expected to give no cooldown and a cap of 100.
        var missing = caps.CurrentCap(240, AdPlacement.taxbreak);
        Assert.Equal(System.TimeSpan.Zero, missing.coolDown);
        Assert.Equal(100, missing.capSize);
        Assert.Equal(new[] { AdPlacement.carnival, AdPlacement.taxbreak }, FrequencyCaps.parse().Keys);
    }
}
