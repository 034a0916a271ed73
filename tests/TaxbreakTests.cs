/*
 * Checks the tax-break popup and runner in a booted scene. Watching an ad starts a four-hour
 * break, and each further ad adds four hours up to a 12-hour cap. A TopUpDeliveries news event
 * raises that cap, as the extend text also shows. Without a loaded ad the not-available menu
 * opens, unless the tutorial is at the tax-break goal.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Xunit;
using Zenject;

public class TaxbreakTests : EngineTest
{
    readonly DiContainer game;
    readonly TaxBreaksPopupManager popup;
    readonly TaxbreakRunner runner;
    public TaxbreakTests()
    {
        game = Scene.Boot().Container;
        popup = Object.FindObjectOfType<TaxBreaksPopupManager>();
        runner = game.Resolve<TaxbreakRunner>();
    }

    /// <summary>
    /// Runs two frames after the call, the step after which each test reads the timer and buttons.
    /// </summary>
    void TryShowAd()
    {
        popup.TryShowAd();
        Engine.Run(2 * Engine.FrameTime);
    }

    [Fact]
    public void AnAdStartsTheTaxBreakAndMoreAdsExtendItUpToTheCap()
    {
        Assert.True(popup.TaxbreakInActiveButton.activeSelf);
        Assert.Equal("x2 profits", popup.InActiveMultiplier.text);
        Assert.Equal("4h", popup.InActiveDuration.text);
        TryShowAd();
        Assert.True(popup.TaxbreakActiveButton.activeSelf);
        Assert.False(popup.TaxbreakInActiveButton.activeSelf);
        Engine.Run(2);
        Assert.Equal("03:59:58", popup.TaxbreakExtendPopupTimerText.text);
        TryShowAd();
        // Two seconds have run, so the 4h extend gives 8h minus about 2 s; the range allows for
        // frame rounding.
        Assert.InRange(runner.TaxbreakTimer.Value, 8 * 3600 - 3, 8 * 3600 - 1);
        TryShowAd();
        // Two more ads would pass 12h, so the timer is clamped to exactly 12h.
        TryShowAd();
        Assert.Equal(12 * 3600, runner.TaxbreakTimer.Value);
        game.Resolve<NewsEventRunner>().ActiveNewsEvent.Value = new NewsEvent { NewsType = NewsEventType.TopUpDeliveries };
        TryShowAd();
        // With the cap raised, the next ad adds the full 4h: 12h + 4h = 16h.
        Assert.Equal(16 * 3600, runner.TaxbreakTimer.Value);
    }

    [Fact]
    public void TheTutorialStepStartsItWhenNoAdIsReady()
    {
        // No ad is loaded, so the first try opens AdNotAvailable and starts nothing.
        Ads.AdNetworks.AdLoaded.Value = false;
        TryShowAd();
        Assert.Equal(Menu.AdNotAvailable, game.Resolve<UIState>().MenuOpen.Value);
        Assert.Equal(0, runner.TaxbreakTimer.Value);
        // The tutorial step is set to one past the Taxbreaks1 goal's index; at that step a break
        // starts without an ad.
        game.Resolve<PlayerData>().TutorialStep.Value = game.Resolve<Economies>().PlayerGoals.FindIndex(g => g.ID == "Taxbreaks1") + 1;
        TryShowAd();
        Assert.Equal(4 * 3600, runner.TaxbreakTimer.Value);
        Assert.True(popup.TaxbreakActiveButton.activeSelf);
    }

    [Fact]
    public void TheExtendTextFollowsTheNewsEventAndNotAvailableNotifies()
    {
        Assert.Equal("Watch an ad to add 4h, up to 12h", popup.TaxbreakExtendPopupDescriptionText.text);
        var news = game.Resolve<NewsEventRunner>().ActiveNewsEvent;
        news.Value = new NewsEvent { NewsType = NewsEventType.TopUpDeliveries };
        Assert.Equal("Watch an ad to add 4h, up to 24h", popup.TaxbreakExtendPopupDescriptionText.text);
        news.Value = new NewsEvent { NewsType = NewsEventType.None };
        Assert.Equal("Watch an ad to add 4h, up to 12h", popup.TaxbreakExtendPopupDescriptionText.text);
        var notices = new List<string>();
        game.Resolve<UIState>().Notifications.Subscribe(notices.Add);
        popup.NotAvailable();
        Assert.Equal(new[] { "Deliveries are not available yet" }, notices);
    }
}
