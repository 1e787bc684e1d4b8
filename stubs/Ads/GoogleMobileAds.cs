// Stand-in for the Google Mobile Ads SDK's interstitials: loading succeeds at once; Show prints the interstitial and spends it.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        // Loading never fails here, so this is never raised.
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            Engine.Print("ad: AdMob interstitial");
            loaded = false;
        }
    }
}
