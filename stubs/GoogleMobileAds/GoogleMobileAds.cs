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

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine($"[ads] interstitial shown ({adUnitId})");
        }
        public void Destroy() { loaded = false; }
    }

    public class RewardedAd
    {
        static readonly List<RewardedAd> watched = new List<RewardedAd>();
        static RewardedAd() { Engine.FrameUpdate += Tick; }

        readonly string adUnitId;
        bool loaded;
        int shownFrame;

        /// Raised on the frame after Show (the viewer watched to the end), never inside Show.
        public event EventHandler<Reward> OnUserEarnedReward;

        public RewardedAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine($"[ads] rewarded shown ({adUnitId})");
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
