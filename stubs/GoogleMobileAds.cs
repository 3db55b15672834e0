// Stand-in for the AdMob SDK (GoogleMobileAds.Api): shows nothing, prints what it would show and
// raises the SDK's events. A load with an empty unit id fails, as AdMob does with a bad unit.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class Reward : EventArgs
    {
        public string Type = "DNA";
        public double Amount = 1;
    }

    public class BannerView
    {
        string unitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdFailedToLoad;

        public BannerView(string unitId, AdSize size, AdPosition position) { this.unitId = unitId; }

        public void LoadAd(AdRequest request)
        {
            loaded = !string.IsNullOrEmpty(unitId);
            if (loaded) Console.WriteLine("[AdMob] banner shown");
            else if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, EventArgs.Empty);
        }

        public void Show() { if (loaded) Console.WriteLine("[AdMob] banner shown"); }
        public void Hide() { Console.WriteLine("[AdMob] banner hidden"); }
    }

    public class InterstitialAd
    {
        string unitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string unitId) { this.unitId = unitId; }
        public void LoadAd(AdRequest request) { loaded = !string.IsNullOrEmpty(unitId); }
        public bool IsLoaded() { return loaded; }

        // The advert is shown and closed; it is used up.
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[AdMob] interstitial shown");
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        // Releases the advert: it can no longer be shown and raises no events.
        public void Destroy() { loaded = false; OnAdClosed = null; }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

        bool loaded;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string unitId) { loaded = !string.IsNullOrEmpty(unitId); }
        public bool IsLoaded() { return loaded; }

        // The video is watched to the end and rewards; it is used up.
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[AdMob] rewarded video shown");
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
        }

        internal static void Reset() { instance = null; }
    }
}
