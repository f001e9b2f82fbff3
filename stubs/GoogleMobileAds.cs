// Stand-in for the Google Mobile Ads SDK: no network and no ads, it keeps whether each ad is
// loaded and shown and prints when an interstitial shows.
using System;

namespace GoogleMobileAds.Api {
    public enum AdSize { SmartBanner }
    public enum AdPosition { Bottom }

    public class AdRequest {
        public class Builder {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class Ad {
        public bool loaded, shown;
        public void LoadAd(AdRequest request) { loaded = true; }
        protected void Shown() { shown = true; }
    }

    public class BannerView : Ad {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
        public void Show() { Shown(); }
        public void Hide() { shown = false; }
    }

    public class InterstitialAd : Ad {
        public InterstitialAd(string adUnitId) { }
        public void Show()
        {
            Shown();
            Console.WriteLine("interstitial ad shows");
        }
    }
}
