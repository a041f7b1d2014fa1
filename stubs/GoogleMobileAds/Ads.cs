// Stand-in for the AdMob plugin (an ad service, not rebuilt), only what AdmobSC calls: ads load at
// once, and a shown ad plays to its end (a rewarded video raises its reward, then closes).
using System;

namespace GoogleMobileAds.Api
{
    public class CustomNativeTemplateAd { }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class InterstitialAd
    {
        bool loaded;
        public string AdUnitId { get; }
        /// <summary>How many interstitials were shown in this run.</summary>
        public static int ShownCount { get; private set; }
        public event EventHandler<EventArgs> OnAdClosed;
        public InterstitialAd(string adUnitId) { AdUnitId = adUnitId; }
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            ShownCount++;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardedAd
    {
        bool loaded;
        public string AdUnitId { get; }
        /// <summary>How many rewarded videos were shown in this run.</summary>
        public static int ShownCount { get; private set; }
        public event EventHandler<Reward> OnUserEarnedReward;
        public event EventHandler<EventArgs> OnAdClosed;
        public RewardedAd(string adUnitId) { AdUnitId = adUnitId; }
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            ShownCount++;
            OnUserEarnedReward?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
