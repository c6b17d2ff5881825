// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): plain ads that load at once (a rewarded video fails to load when a test says so); a rewarded video reports its reward, then closes.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class RewardBasedVideoAd
    {
        static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
        public static RewardBasedVideoAd Instance { get { return instance; } }

        bool loaded;
        RewardBasedVideoAd() { }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdCompleted;

        // The reward each watched video gives.
        public static string StandInRewardType = "Reward";
        public static double StandInRewardAmount = 1;
        // Whether a rewarded video loads (a test's own call makes loading fail).
        public static bool StandInLoads = true;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = StandInLoads;
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
        }

        public bool IsLoaded() { return loaded; }

        // Plays the loaded video to its end: opening, started, completed, rewarded, closed. Nothing when none is loaded.
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdCompleted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = StandInRewardType, Amount = StandInRewardAmount });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        // The rewarded video unloaded and without handlers; the interstitial record emptied.
        public static void StandInReset()
        {
            var a = instance;
            a.loaded = false;
            StandInLoads = true;
            a.OnAdLoaded = null; a.OnAdFailedToLoad = null; a.OnAdOpening = null; a.OnAdStarted = null;
            a.OnAdRewarded = null; a.OnAdClosed = null; a.OnAdCompleted = null;
            InterstitialAd.Shown.Clear();
        }
    }

    public class InterstitialAd
    {
        // Interstitials shown, by ad unit id, for tests to read.
        public static readonly List<string> Shown = new List<string>();

        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!IsLoaded()) return;
            loaded = false;
            Shown.Add(adUnitId);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace GoogleMobileAds.Common
{
    // Imported by the scripts with nothing used; this interface only keeps the namespace existing.
    public interface IAdClientStandIn { }
}
