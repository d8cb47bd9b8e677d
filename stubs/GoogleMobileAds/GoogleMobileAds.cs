// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): no ad network; a loaded ad shows at once and a rewarded viewer always watches to the end.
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

    /// What both ad kinds share: an ad is ready once loaded, and a loaded ad shows once.
    public abstract class Ad
    {
        protected readonly string adUnitId;
        bool loaded;
        protected Ad(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() => loaded;
        protected void Unload() { loaded = false; }

        /// Prints the showing of a loaded ad and returns true; an ad that is not loaded does not show.
        protected bool ShowOnce(string kind)
        {
            if (!loaded) return false;
            loaded = false;
            Console.WriteLine($"[ads] {kind} shown ({adUnitId})");
            return true;
        }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) : base(adUnitId) { }
        public void Show() { ShowOnce("interstitial"); }
        public void Destroy() { Unload(); }
    }

    public class RewardedAd : Ad
    {
        static readonly List<RewardedAd> watched = new List<RewardedAd>();
        static RewardedAd() { Engine.FrameUpdate += Tick; }

        int shownFrame;

        /// Raised on the frame after Show (the viewer watched to the end), never inside Show.
        public event EventHandler<Reward> OnUserEarnedReward;

        public RewardedAd(string adUnitId) : base(adUnitId) { }
        public void Show()
        {
            if (!ShowOnce("rewarded")) return;
            shownFrame = Time.frameCount;
            watched.Add(this);
        }

        static void Tick()
        {
            foreach (var ad in watched.ToArray())
            {
                if (Time.frameCount == ad.shownFrame) continue;
                watched.Remove(ad);
                if (Time.frameCount < ad.shownFrame) continue;   // Engine.Reset since Show: the viewer is gone
                Console.WriteLine($"[ads] rewarded watched to the end ({ad.adUnitId}): reward earned");
                ad.OnUserEarnedReward?.Invoke(ad, new Reward { Type = "coins", Amount = 1 });
            }
        }
    }
}
