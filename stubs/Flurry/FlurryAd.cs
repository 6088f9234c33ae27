// Stand-in for the ad SDK's FlurryAd, its calls into the native side (see README.md). No ad service
// is reached: the stand-in keeps the banner it shows, and answers an interstitial request through
// the FlurryAdAgent in the scene, as the native side would.
using UnityEngine;

public class FlurryAd
{
    public enum AdLayout
    {
        TopOfScreen,
        BottomOfScreen
    }

    public enum BannerAdType
    {
        Banner
    }

    private static readonly FlurryAd _instance = new FlurryAd();

    private bool _enabled;
    private bool _interstitialLoaded;

    public static FlurryAd Instance()
    {
        return _instance;
    }

    /// <summary>
    /// Where the banner shows; null while none does.
    /// </summary>
    public AdLayout? ShownBanner { get; private set; }

    public void EnableAd()
    {
        _enabled = true;
    }

    public void DisableAd()
    {
        _enabled = false;
    }

    public void LoadBannerAd(BannerAdType type, AdLayout layout, bool refresh)
    {
        if (_enabled)
        {
            ShownBanner = layout;
        }
    }

    public void HideBannerAd()
    {
        ShownBanner = null;
    }

    public void DestroyBannerAd()
    {
        ShownBanner = null;
    }

    public void LoadInterstitialAd(bool withSound)
    {
        _interstitialLoaded = _enabled;
        if (_enabled)
        {
            Agent().ReceiveAdInterstitial("");
        }
        else
        {
            Agent().FailedToReceiveAdInterstitial("ads are disabled");
        }
    }

    public void ShowInterstitialAd()
    {
        if (_interstitialLoaded)
        {
            _interstitialLoaded = false;
            Agent().PresentScreenInterstitial("");
        }
    }

    private static FlurryAdAgent Agent()
    {
        return GameObject.Find("FlurryAdAgent").GetComponent<FlurryAdAgent>();
    }
}
