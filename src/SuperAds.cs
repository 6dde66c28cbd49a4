/*
 * Keeps one persistent ad manager that posts the app identifier and product name to a config URL,
 * parses the JSON reply into SuperData, and then creates AdMob interstitial, banner and
 * rewarded-video objects for each unit id that is not empty. Every public method returns early
 * until that reply has been parsed (isLoaded), so calls made earlier do nothing, except that
 * bannerLoad and bannerHide still record the banner preference. Interstitial and reward ads
 * request a new ad when one is closed, so the next show can usually find one ready.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using System;
using UnityEngine.Networking;

/// <summary>
/// Shape of the config reply; JsonUtility fills fields by matching their names to JSON keys, so
/// renaming a field breaks parsing.
/// </summary>
[Serializable]
public class SuperData
{
    public SuperDataAds ads;
    public string menu;
    public int _new;
}

/// <summary>
/// A missing or empty id turns that ad type off in initAds.
/// </summary>
[Serializable]
public class SuperDataAds
{
    public string admob_interstitial;
    public string admob_banner1;
    public string admob_banner2;
    public string admob_reward;
}

public class SuperAds : MonoBehaviour {

    private static SuperAds mInstance = null;
    public static SuperAds Instance
    {
        get { return mInstance; }
    }

    SuperData superData;
    BannerView bannerView;
    InterstitialAd interstitial;
    RewardBasedVideoAd rewardVideo;
    /// <summary>
    /// Handler last attached to OnAdRewarded, kept so rewardShow can detach it before attaching the
    /// next one.
    /// </summary>
    EventHandler<Reward> rewardHandler;

    public string url = "http://ads-config.example/v3/json/";

    /// <summary>
    /// Set only after a successful config request; it gates every public method.
    /// </summary>
    bool isLoaded = false;
    /// <summary>
    /// Latest banner request from bannerLoad or bannerHide, so a banner whose load finishes after
    /// it was hidden stays hidden.
    /// </summary>
    bool useBanner = true;
    void Awake()
    {
        // The first instance persists across scenes and fetches the config once; later copies
        // destroy themselves.
        if (mInstance == null)
        {
            mInstance = this;
            DontDestroyOnLoad(gameObject);
            StartCoroutine(getJson());
        }
        else
        {
            DestroyObject(gameObject);
        }
    }

    IEnumerator getJson()
    {
        WWWForm form = new WWWForm();
        form.AddField("id", Application.identifier);
        form.AddField("name", Application.productName);
        UnityWebRequest www = UnityWebRequest.Post(url,form);
        yield return www.Send();
        // On a network error isLoaded stays false, so every public method keeps returning early.
        if (!www.isError)
        {
            isLoaded = true;
            superData = JsonUtility.FromJson<SuperData>(www.downloadHandler.text);
            initAds();
        }
    }

    void initAds()
    {
        if (!isEmpty(superData.ads.admob_interstitial))
        {
            interstitial = new InterstitialAd(superData.ads.admob_interstitial);
            // Requesting a new ad on close lets the next interstitialShow find one loaded.
            interstitial.OnAdClosed += (sender, e) =>
            {
                interstitialLoad();
            };
            interstitialLoad();
        }
        if (!isEmpty(superData.ads.admob_banner1))
        {
            bannerView = new BannerView(superData.ads.admob_banner1, AdSize.SmartBanner, AdPosition.Bottom);
            bannerView.OnAdLoaded += (sender, e) =>
            {
                // Checked when the load completes, not when it was requested.
                if(useBanner)
                    bannerView.Show();
            };
            if (useBanner)
                bannerLoad();
        }
        if (!isEmpty(superData.ads.admob_reward))
        {
            // The reward ad unit id is read from admob_reward when each load is requested.
            rewardVideo = RewardBasedVideoAd.Instance;
            // Requesting a new ad on close keeps a video ready for the next rewardShow.
            rewardVideo.OnAdClosed += (sender, e) =>
            {
                rewardLoad();
            };
            rewardLoad();

        }
    }

    void interstitialLoad()
    {
        if (!isLoaded)
            return;
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    public void interstitialShow()
    {
        if (!isLoaded)
            return;
        if (interstitial == null) return;
        if(interstitial.IsLoaded())
            interstitial.Show();
    }

    public void rewardLoad()
    {
        if (!isLoaded)
            return;
        if (isEmpty(superData.ads.admob_reward))
            return;
        // Skips a second request while a video is already loaded.
        if (rewardVideo.IsLoaded())
            return;
        AdRequest request = new AdRequest.Builder().Build();
        rewardVideo.LoadAd(request, superData.ads.admob_reward);
    }

    public bool rewardIsReady()
    {
        if (!isLoaded)
            return false;
        return rewardVideo != null && rewardVideo.IsLoaded();
    }

    public void rewardShow(EventHandler<Reward> handler)
    {
        if (!isLoaded)
            return;
        if (rewardVideo == null) return;
        // Detaching the previous handler means repeated calls do not stack rewards from earlier
        // callers.
        rewardVideo.OnAdRewarded -= rewardHandler;
        rewardHandler = handler;
        rewardVideo.OnAdRewarded += handler;
        if (rewardVideo.IsLoaded())
        {
            rewardVideo.Show();
        } else
        {
            // The handler stays attached while the load runs, but the video is not shown
            // automatically when it finishes.
            rewardLoad();
        }
       
    }

    public void bannerLoad()
    {
        // Set before the isLoaded check so a request made before the config arrives is honoured by
        // initAds.
        useBanner = true;
        if (!isLoaded)
            return;
        if (bannerView == null) return;


            AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);

    }

    public void bannerHide()
    {
        // Set before the isLoaded check so initAds skips loading the banner if it was hidden
        // early.
        useBanner = false;
        if (!isLoaded)
            return;
        if (bannerView == null) return;
        bannerView.Hide();
    }

    bool isEmpty(string str)
    {
        return (str == null || str == string.Empty);
    }
}
