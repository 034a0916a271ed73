/*
 * Defines the ad placements and shows a rewarded ad for one. When no ad is loaded, it opens the
 * AdNotAvailable menu instead.
 */
using System;
using Ads;
using UniRx;
using Zenject;

public enum AdPlacement
{
    none,
    carnival,
    taxbreak,
}

/// <summary>Shows rewarded ads; each ad watched to the end is kept in BaseData.AdsWatched and emitted.</summary>
public class AdService
{
    [Inject] private BaseData baseData;
    [Inject] private UIState uiState;
    [Inject] private TimeService timeService;

    private readonly Subject<AdWatch> adsWatched = new Subject<AdWatch>();

    public ReactiveProperty<bool> AdReady => AdNetworks.AdLoaded;
    public IObservable<AdWatch> AdsWatched => adsWatched;

    public void ShowAd(AdPlacement placement)
    {
        if (!AdReady.Value)
        {
            uiState.MenuOpen.Value = Menu.AdNotAvailable;
            return;
        }
        AdNetworks.Show(() =>
        {
            // The watch is added to BaseData before it is emitted, so any subscriber that reads
            // AdsWatched already finds the new entry.
            var watch = new AdWatch { placement = placement, time = timeService.NowTicks() };
            baseData.AdsWatched.Add(watch);
            adsWatched.OnNext(watch);
        });
    }
}
