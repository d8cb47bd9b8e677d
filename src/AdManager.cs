/*
 * Keeps one persistent ad object across scenes. It loads and shows Google Mobile Ads interstitial
 * and rewarded ads, stores purchase flags in PlayerPrefs and shows a rotating mini-ad panel. Awake
 * initializes the SDK and requests one ad of each kind. Each successful show call replaces the
 * shown ad with a newly requested one. A caller sets the static rewardType before ShowRewarded, so
 * OnRewardedEarned knows which handler in the loaded scene to call. XMLMenu fills the string and
 * rate fields at runtime and sets up the three mini-ad buttons.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdManager : MonoBehaviour
{
    [SerializeField] private bool _testMode = true;


    public string PackageName;
    [SerializeField] private string _admobInterststial;
    [SerializeField] private string _admobRewarded;


    private InterstitialAd _admobInterstitialView;
    private RewardedAd _admobRewardedView;



    public GameObject Loadingpopup;
    public GameObject Ratepopup;
    public GameObject Miniad;
    public GameObject MiniadButton1;
    public GameObject MiniadButton2;
    public GameObject MiniadButton3;
    /// <summary>
    /// Which of the three mini-ad buttons Callminiad shows; Hideminiad cycles it from 1 to 3.
    /// </summary>
    private int adnum=1;
    public int Ratelvlnum;

    public string Ratetext;
    public string Adsinpagesnum;
    /// <summary>
    /// Set from the XML feed; Callminiad shows the mini-ad panel only when this equals "1".
    /// </summary>
    public string miniadnum;
    /// <summary>
    /// Loads the scene at build index 1; XMLMenu calls it when the menu ad is closed or the feed
    /// fails to load.
    /// </summary>
    public void Callnextscene()
    {
        SceneManager.LoadScene(1);
        Loadingpopup.SetActive(false);
    }
    /// <summary>
    /// Each purchase flag is a PlayerPrefs int. An unset key reads as 0, so the flag stays false
    /// until its setter writes 1.
    /// </summary>
    public bool NoAds
    {
        get
        {
            return PlayerPrefs.GetInt("no_ads", 0) == 1;
        }
    }
    public void RemoveAds()
    {
        PlayerPrefs.SetInt("no_ads", 1);
    }
    public bool UnlockAll
    {
        get
        {
            return PlayerPrefs.GetInt("Unlock_all", 0) == 1;
        }
    }
    public void UnlockFullGame()
    {
        PlayerPrefs.SetInt("Unlock_all", 1);
    }
    public bool UnlockUpgrade
    {
        get
        {
            return PlayerPrefs.GetInt("Unlock_Upgrade", 0) == 1;
        }
    }
    public void UnlockAllUpgrades()
    {
        PlayerPrefs.SetInt("Unlock_Upgrade", 1);
    }
    public bool Unlocklevels
    {
        get
        {
            return PlayerPrefs.GetInt("Unlock_Levels", 0) == 1;
        }
    }
    public void UnlockAllLevels()
    {
        PlayerPrefs.SetInt("Unlock_Levels", 1);
    }

    private static AdManager _instance;
    /// <summary>
    /// Falls back to a scene search when read before Awake has run, and returns null if no
    /// AdManager exists.
    /// </summary>
    public static AdManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AdManager>();
            }

            return _instance;
        }
    }

    private void Awake()
    {
        // The first instance wins and persists; any later copy, such as one in a reloaded scene,
        // destroys itself before touching the SDK.
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }

        _instance = this;
        DontDestroyOnLoad(gameObject);

        Miniad.SetActive(false);

        MobileAds.Initialize(initStatus => { });

        // Both ads are requested right after initialization, so a first show call can find them
        // already loaded.
        RequestRewarded();
        RequestInterstitial();
    }

    /// <summary>
    /// Once ads are removed, no request is made and _admobInterstitialView keeps its current value.
    /// </summary>
    private void RequestInterstitial()
    {
        if (NoAds) {
            return;
        }
        #region request interstitial

        _admobInterstitialView = new InterstitialAd(_admobInterststial);
        _admobInterstitialView.LoadAd(RequestAdmobAd());


        #endregion
    }

    private void RequestRewarded()
    {
        // Each call builds a new ad object and subscribes OnRewardedEarned to it, so the reward
        // handler is bound to whichever ad is current.
        _admobRewardedView = new RewardedAd(_admobRewarded);
        _admobRewardedView.OnUserEarnedReward += OnRewardedEarned;
        _admobRewardedView.LoadAd(RequestAdmobAd());
    }

    public void ShowInterstitial()
    {
        if (NoAds) {
            return;
        }

        // An ad that has not finished loading is skipped, and the caller gets no signal either
        // way.
        if (_admobInterstitialView.IsLoaded())
        {
            // The shown ad destroys itself when closed, while RequestInterstitial points the field
            // at a new ad right after Show.
            _admobInterstitialView.OnAdClosed += (sender, args) => ((InterstitialAd)sender).Destroy();
            _admobInterstitialView.Show();

            RequestInterstitial();
        }
    }

    public void ShowRewarded()
    {
        // As in ShowInterstitial, an ad that has not loaded is skipped and no reward fires.
        if (_admobRewardedView.IsLoaded())
        {
            _admobRewardedView.Show();

            RequestRewarded();
        }
    }
    /// <summary>
    /// Holds a RewardType value cast to int; -1 matches no branch, so a reward earned with no type
    /// set does nothing.
    /// </summary>
    public static int rewardType=-1;

    /// <summary>
    /// Calls the handler for the current rewardType. Each branch finds its target with
    /// FindObjectOfType, so that component must be active in a loaded scene when the reward
    /// arrives.
    /// </summary>
    public void OnRewardedEarned(object sender, EventArgs args)
    {
        if (rewardType == (int)RewardType.revive)
        {
            FindObjectOfType<BaseGame.UiHandler>().OnSkip();
        }
        else if(rewardType == (int)RewardType.spinWheel)
        {
            FindObjectOfType<WatchVideoCoins>().CollectCoinAnimation();
        }else if (rewardType == (int)RewardType.collectChest)
        {
            FindObjectOfType<ChestHandler>().WatchResult();
        }else if (rewardType == (int)RewardType.dablepaisa)
        {
            FindObjectOfType<BaseGame.UpgradeHandler>().watchResult();
        }else if (rewardType == (int)RewardType.upgrade)
        {
            FindObjectOfType<BaseGame.UpgradeHandler>().StartCoroutine(FindObjectOfType<BaseGame.UpgradeHandler>().Unlock(-1, 0, true));

        }
    }

    public void RateUS()
    {
        // Opens the store listing for PackageName.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" +
            PackageName);
    }

    //returns a request with the test devices if we are in test mode
    private AdRequest RequestAdmobAd()
    {
        if (_testMode)
        {
            return new AdRequest.Builder()
                .AddTestDevice("SIMULATOR")
                .AddTestDevice("TEST_DEVICE_ID")
                .Build();
        }

        return new AdRequest.Builder().Build();
    }
    public void Callminiad()
    {
        // Any value other than "1", including null before the feed has arrived, hides the panel.
        if (Instance.miniadnum == "1")
        {
            Miniad.SetActive(true);
            // Exactly one button matches each adnum from 1 to 3; any other value leaves the
            // buttons unchanged.
            if (adnum == 1)
            {
                MiniadButton1.SetActive(true);
                MiniadButton2.SetActive(false);
                MiniadButton3.SetActive(false);
            }
            if (adnum == 2)
            {
                MiniadButton1.SetActive(false);
                MiniadButton2.SetActive(true);
                MiniadButton3.SetActive(false);
            }
            if (adnum == 3)
            {
                MiniadButton1.SetActive(false);
                MiniadButton2.SetActive(false);
                MiniadButton3.SetActive(true);
            }
        }
        else
        {
            Miniad.SetActive(false);
        }

    }
    public void Hideminiad()
    {
        // Advances the rotation for the next Callminiad, 1 → 2 → 3 → 1; for example, adnum 3
        // becomes 4 and wraps to 1.
        adnum++;
        if (adnum >= 4)
        {
            adnum = 1;
        }
        Miniad.SetActive(false);
    }
}
