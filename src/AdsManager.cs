/*
 * Starts an ad session with a FlurryAdapter when ads are on and ends it when the object is
 * destroyed. It passes providers' banner notices on through static events, and each internal On
 * method raises its event only when something has subscribed.
 */
using System;
using FBRLogger;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Off once the player has bought remove-ads.
    /// </summary>
    public static bool ShowAds = true;

    public bool TestMode;

    public static event Action<AdPivot, Vector2> BannerAdDisplayed;
    public static event Action BannerAdHide;
    public static event Action FailedToLoadBanner;

    /// <summary>
    /// Null while ads are off.
    /// </summary>
    public AbstractAdsProvider Provider { get; private set; }

    private void Start()
    {
        // ShowAds is read only here, so switching it off later keeps the session until the object
        // goes.
        if (ShowAds)
        {
            Provider = new FlurryAdapter();
            Provider.StartSession(TestMode);
            Logger.Log(Logger.LogComponents.Ads, "AdsManager - session started with " + Provider.GetType().Name);
        }
    }

    private void OnDestroy()
    {
        // Provider stays null when ads were off at Start.
        if (Provider != null)
        {
            Provider.EndSession();
        }
    }

    internal static void OnBannerAdDisplayed(AdPivot adPivot, Vector2 buttonPos)
    {
        if (BannerAdDisplayed != null)
        {
            BannerAdDisplayed(adPivot, buttonPos);
        }
    }

    internal static void OnBannerAdHide()
    {
        if (BannerAdHide != null)
        {
            BannerAdHide();
        }
    }

    internal static void OnFailedToLoadBanner()
    {
        if (FailedToLoadBanner != null)
        {
            FailedToLoadBanner();
        }
    }
}
