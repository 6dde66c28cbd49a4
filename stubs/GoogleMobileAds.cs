// Stand-in for Google Mobile Ads (an ad service, not rebuilt): ads load at once, print what they show
// and hide, and close on the next frame, a rewarded video after its reward.
using UnityEngine;

namespace GoogleMobileAds.Api;

public class AdRequest
{
    public class Builder { public AdRequest Build() => new(); }
}

public class AdSize { public static readonly AdSize SmartBanner = new(); }

public enum AdPosition { Bottom }

public class Reward : EventArgs { }

public class Ad
{
    protected string unit;
    bool loaded;
    public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed;
    public bool IsLoaded() => loaded;
    public void LoadAd(AdRequest request) => LoadAd(request, unit);
    protected void Print(string what) => Console.WriteLine($"{unit} {what}");
    protected virtual void Closing() { }

    public void LoadAd(AdRequest request, string adUnitId)
    {
        (unit, loaded) = (adUnitId, true);
        OnAdLoaded?.Invoke(this, EventArgs.Empty);
    }

    public void Show()
    {
        Print("shown");
        loaded = false;
        Engine.NextFrame.Add(() => { Closing(); OnAdClosed?.Invoke(this, EventArgs.Empty); });
    }
}

public class BannerView : Ad
{
    public BannerView(string adUnitId, AdSize size, AdPosition position) => unit = adUnitId;
    public new void Show() => Print("shown");
    public void Hide() => Print("hidden");
}

public class InterstitialAd : Ad
{
    public InterstitialAd(string adUnitId) => unit = adUnitId;
}

public class RewardBasedVideoAd : Ad
{
    public static readonly RewardBasedVideoAd Instance = new();
    public event EventHandler<Reward> OnAdRewarded;
    protected override void Closing() => OnAdRewarded?.Invoke(this, new Reward());
}
