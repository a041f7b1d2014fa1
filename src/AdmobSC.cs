using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// The ad helper on a persistent object (one only). The caller sets its own field just before it
/// asks, and a rewarded video's reward sets RewAd on that caller.
/// </summary>
public class AdmobSC : MonoBehaviour
{
    static AdmobSC instance;
    public managerSC manager;
    public Manager3D manager3D;
    public MultiMenue MultimenuM;
    public string InterstitialID = "YOUR_INTERSTITIAL_ID";
    public string RewardedID = "YOUR_REWARDED_ID";
    InterstitialAd interstitial;
    RewardedAd rewarded;
    managerSC rewManager;
    Manager3D rewManager3D;
    MultiMenue rewMultimenu;

    void Awake()
    {
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        RequestInterstitial();
        RequestRewarded();
    }

    void RequestInterstitial()
    {
        interstitial = new InterstitialAd(InterstitialID);
        interstitial.OnAdClosed += (sender, args) => RequestInterstitial();
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    void RequestRewarded()
    {
        rewarded = new RewardedAd(RewardedID);
        rewarded.OnUserEarnedReward += (sender, reward) => GiveReward();
        rewarded.OnAdClosed += (sender, args) => RequestRewarded();
        rewarded.LoadAd(new AdRequest.Builder().Build());
    }

    /// <summary>
    /// Takes the caller that asked and clears the fields for the next one.
    /// </summary>
    void TakeCaller()
    {
        rewManager = manager; rewManager3D = manager3D; rewMultimenu = MultimenuM;
        manager = null; manager3D = null; MultimenuM = null;
    }

    public void ShowRewardsVid()
    {
        TakeCaller();
        if (rewarded.IsLoaded())
            rewarded.Show();
    }

    public void ShowInterAd(bool show)
    {
        TakeCaller();
        if (show && interstitial.IsLoaded())
            interstitial.Show();
    }

    void GiveReward()
    {
        if (rewManager) rewManager.RewAd = true;
        if (rewManager3D) rewManager3D.RewAd = true;
        if (rewMultimenu) rewMultimenu.RewAd = true;
    }
}
