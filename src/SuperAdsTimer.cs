/*
 * Throttles interstitials: the first ShowInterstitial call always passes, and later ones pass only
 * when more than AdsDelay seconds have passed since the last accepted call. It forwards to
 * SuperAds.Instance and resets the clock even if no ad was loaded.
 */
using UnityEngine;
using System;

public class SuperAdsTimer : MonoBehaviour {
    private static SuperAdsTimer mInstance = null;
    public static SuperAdsTimer Instance
    {
        get { return mInstance; }
    }

    DateTime lastTime;
    public int AdsDelay = 60;
    bool firstTime = true;
    void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
            DontDestroyOnLoad(gameObject);
            lastTime = DateTime.Now;
            firstTime = true;
        }
        else
        {
            DestroyObject(gameObject);
        }
    }

    public void ShowInterstitial()
    {
        if (readyAds() || firstTime)
        {
            SuperAds.Instance.interstitialShow();
            lastTime = DateTime.Now;
            firstTime = false;
        }

            
    }

    private bool readyAds()
    {
        // With AdsDelay 60, a call 61 seconds after the last passes, while one at exactly 60 does
        // not, because the comparison is strict.
        if (DateTime.Now.Subtract(lastTime).TotalSeconds > AdsDelay)
            return true;
        return false;
    }
}
