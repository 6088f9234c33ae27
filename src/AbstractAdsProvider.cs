using System;
using UnityEngine;

/// <summary>
/// An ad network as AdsManager uses it.
/// </summary>
public abstract class AbstractAdsProvider
{
    private const float BannerWidth = 320f;
    private const float BannerHeight = 50f;

    public event Action FullscreenAdDisplayed;
    public event Action FullscreenAdDismissed;
    public event Action ReceivedInterstitialAd;

    public bool IsBannerAdsReady { get; protected set; }

    public bool IsFullscreenAdsReady { get; protected set; }

    public abstract string BannerAdId { set; }

    public abstract string FullscreenAdId { set; }

    protected string BannerId { get; set; }

    protected string FullscreenId { get; set; }

    public abstract void StartSession(bool isTestMode);

    /// <summary>
    /// Tells AdsManager that the banner is displayed, with the screen point where a button beside it
    /// goes: the middle of its right edge for a left or centred banner, of its left edge for a right
    /// one. Offsets are in pixels from the pivot's screen edges inwards. Before a session the banner
    /// is not ready, and AdsManager hears that it failed to load.
    /// </summary>
    public virtual void ShowBannerAd(AdBannerType type, AdPivot adPivot, int horizontalOffset, int verticalOffset, int refreshFrequency)
    {
        if (!IsBannerAdsReady)
        {
            AdsManager.OnFailedToLoadBanner();
            return;
        }

        float x;
        switch (adPivot)
        {
            case AdPivot.TopLeft:
            case AdPivot.BottomLeft:
                x = horizontalOffset + BannerWidth;
                break;
            case AdPivot.TopRight:
            case AdPivot.BottomRight:
                x = Screen.width - horizontalOffset - BannerWidth;
                break;
            default:
                x = (Screen.width + BannerWidth) * 0.5f + horizontalOffset;
                break;
        }
        bool top = adPivot == AdPivot.TopLeft || adPivot == AdPivot.TopCentered || adPivot == AdPivot.TopRight;
        float y = top ? Screen.height - verticalOffset - BannerHeight * 0.5f : verticalOffset + BannerHeight * 0.5f;
        AdsManager.OnBannerAdDisplayed(adPivot, new Vector2(x, y));
    }

    public virtual void HideBannerAds(bool destroy = false)
    {
        AdsManager.OnBannerAdHide();
    }

    public abstract void RefreshBannerAds();

    public abstract void PreloadFullscreenAds();

    public abstract void DisplayFullscreenAds();

    public abstract void EndSession();

    protected void OnFullscreenAdDisplayed()
    {
        if (FullscreenAdDisplayed != null)
        {
            FullscreenAdDisplayed();
        }
    }

    protected void OnFullscreenAdDismissed()
    {
        if (FullscreenAdDismissed != null)
        {
            FullscreenAdDismissed();
        }
    }

    protected void OnReceivedInterstitialAd()
    {
        if (ReceivedInterstitialAd != null)
        {
            ReceivedInterstitialAd();
        }
    }
}
