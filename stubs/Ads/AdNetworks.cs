// Stand-in for the ad networks' SDK (ad services are not rebuilt): an ad is loaded unless the host
// or a test says none is, and a shown ad reports it was watched to the end on the next frame.
using System;
using UniRx;

namespace Ads
{
    public static class AdNetworks
    {
        public static readonly ReactiveProperty<bool> AdLoaded = new ReactiveProperty<bool>(true);

        public static void Show(Action watched)
        {
            Observable.NextFrame().Subscribe(_ => watched());
        }
    }
}
