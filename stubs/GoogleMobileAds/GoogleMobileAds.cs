// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): no ad network; a loaded ad shows at once; on the next frame the viewer closes an interstitial and watches a rewarded ad to the end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InitializationStatus { }

    public static class MobileAds
    {
        public static void Initialize(Action<InitializationStatus> initCompleteAction)
        {
            Console.WriteLine("[ads] mobile ads initialized");
            initCompleteAction?.Invoke(new InitializationStatus());
        }
    }

    public class AdRequest
    {
        public IReadOnlyList<string> TestDevices { get; private set; }

        public class Builder
        {
            readonly List<string> devices = new List<string>();
            public Builder AddTestDevice(string deviceId) { devices.Add(deviceId); return this; }
            public AdRequest Build() => new AdRequest { TestDevices = devices.ToArray() };
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    /// What both ad kinds share: an ad is ready once loaded, a loaded ad shows once, and the viewer is
    /// done with it on the frame after Show (never inside Show), unless it is destroyed first.
    public abstract class Ad
    {
        static readonly List<Ad> showing = new List<Ad>();
        static Ad() { Engine.FrameUpdate += Tick; }

        protected readonly string adUnitId;
        bool loaded;
        int shownFrame;
        protected Ad(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() => loaded;

        /// Tears the ad down: a showing ad goes with it, and its viewer never gets to the end.
        protected void Unload() { loaded = false; showing.Remove(this); }

        /// Prints the showing of a loaded ad and returns true; an ad that is not loaded does not show.
        protected bool ShowOnce(string kind)
        {
            if (!loaded) return false;
            loaded = false;
            Console.WriteLine($"[ads] {kind} shown ({adUnitId})");
            shownFrame = Time.frameCount;
            showing.Add(this);
            return true;
        }

        /// The viewer is done with the ad.
        protected abstract void Finish();

        static void Tick()
        {
            foreach (var ad in showing.ToArray())
            {
                if (Time.frameCount == ad.shownFrame) continue;
                showing.Remove(ad);
                if (Time.frameCount < ad.shownFrame) continue;   // Engine.Reset since Show: the viewer is gone
                ad.Finish();
            }
        }
    }

    public class InterstitialAd : Ad
    {
        /// Raised when the viewer closes the ad, on the frame after Show.
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) : base(adUnitId) { }
        public void Show() { ShowOnce("interstitial"); }
        public void Destroy() { Unload(); }

        protected override void Finish()
        {
            Console.WriteLine($"[ads] interstitial closed ({adUnitId})");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardedAd : Ad
    {
        /// Raised on the frame after Show (the viewer watched to the end), never inside Show.
        public event EventHandler<Reward> OnUserEarnedReward;

        public RewardedAd(string adUnitId) : base(adUnitId) { }
        public void Show() { ShowOnce("rewarded"); }

        protected override void Finish()
        {
            Console.WriteLine($"[ads] rewarded watched to the end ({adUnitId}): reward earned");
            OnUserEarnedReward?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
        }
    }
}
