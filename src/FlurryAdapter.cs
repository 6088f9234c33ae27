/*
 * Adapts the Flurry ad SDK to the AbstractAdsProvider contract. StartSession must run first. It
 * creates the scene object "FlurryAdAgent" from a Resources prefab if none exists, enables ads and
 * subscribes to the agent's static interstitial events. EndSession disables ads and removes those
 * subscriptions. The handlers keep IsFullscreenAdsReady in step with the SDK and pass display and
 * dismissal on to the base class callbacks. Ad ids are held in BannerId and FullscreenId and
 * copied into the agent whenever it exists.
 */
using UnityEngine;
using FBRLogger;

/// <summary>
/// Flurry Ads adapter.
/// </summary>
public class FlurryAdapter : AbstractAdsProvider
{
    public FlurryAdapter()
    {
        // Default values
        BannerId = "PLNT-banner";
        FullscreenId = "PLNT-video";
    }

    #region AbstractAdsProvider

    public override string BannerAdId
    {
        set
        {
            // The id is stored even when no agent exists yet, so a later StartSession picks it up;
            // on an existing agent only the Android ad space field is updated.
            BannerId = value;
            if (GameObject.Find("FlurryAdAgent") != null)
            {
                GameObject.Find("FlurryAdAgent").GetComponent<FlurryAdAgent>().adSpaceTopBannerAndroid = BannerId;
            }
        }
    }

    public override string FullscreenAdId
    {
        set
        {
            FullscreenId = value;
            if (GameObject.Find("FlurryAdAgent") != null)
            {
                GameObject.Find("FlurryAdAgent").GetComponent<FlurryAdAgent>().adSpaceFullScreenAndroid = FullscreenId;
            }
        }
    }

    public override void StartSession(bool isTestMode)
    {
        // Banners count as ready at once, while fullscreen readiness waits for the agent's receive
        // event.
        IsBannerAdsReady = true;
        IsFullscreenAdsReady = false;

        // Instantiate object if it doesn't already exist
        if (GameObject.Find("FlurryAdAgent") == null)
        {
            // The settings below are applied only to an agent created here; an agent already in
            // the scene keeps its own values.
            GameObject agentObject = GameObject.Instantiate(Resources.Load("FlurryAdAgent")) as GameObject;

            agentObject.GetComponent<FlurryAdAgent>().adSpaceTopBannerAndroid = BannerId;
            agentObject.GetComponent<FlurryAdAgent>().adSpaceFullScreenAndroid = FullscreenId;
            agentObject.GetComponent<FlurryAdAgent>().apiKeyAndroid = "YOUR_FLURRY_API_KEY";
            agentObject.GetComponent<FlurryAdAgent>().testMode = isTestMode;
        }

        FlurryAd.Instance().EnableAd();

        // These handlers are added on every call and removed by EndSession. Calling StartSession
        // twice with no EndSession between makes each agent event fire its handler twice.
        FlurryAdAgent.OnFailedToReceiveAdInterstitial += FlurryAdAgentOnFailedToReceiveAdInterstitial;
        FlurryAdAgent.OnReceiveAdInterstitial += FlurryAdAgentOnReceiveAdInterstitial;
        FlurryAdAgent.OnPresentScreenInterstitial += FlurryAdAgentOnPresentScreenInterstitial;
        FlurryAdAgent.OnDismissScreenInterstitial += FlurryAdAgentOnDismissScreenInterstitial;
    }

    private void FlurryAdAgentOnDismissScreenInterstitial()
    {
        OnFullscreenAdDismissed();
    }

    private void FlurryAdAgentOnPresentScreenInterstitial()
    {
        OnFullscreenAdDisplayed();
    }

    private void FlurryAdAgentOnReceiveAdInterstitial()
    {
        Logger.Log(
         Logger.LogComponents.Ads,
         "FlurryAdAgent - Received Ad Interstitial");
        // Only this handler sets the flag to true; the failure handler and PreloadFullscreenAds
        // clear it.
        IsFullscreenAdsReady = true;
        OnReceivedInterstitialAd();
    }

    private void FlurryAdAgentOnFailedToReceiveAdInterstitial(string err)
    {
        Logger.Log(Logger.LogComponents.Ads, "FlurryAdAgent - Failed To Receive Ad Interstitial: " + err);

        IsFullscreenAdsReady = false;
    }

    public override void ShowBannerAd(AdBannerType type, AdPivot adPivot, int horizontalOffset, int verticalOffset, int refreshFrequency)
    {
        base.ShowBannerAd(type, adPivot, horizontalOffset, verticalOffset, refreshFrequency);

        // The SDK loads a banner only when both offsets are zero and the pivot is top or bottom
        // centered. For example, TopCentered with offsets 0,0 loads a top banner, while any offset
        // or a left or right pivot returns after the base call without loading.
        if (verticalOffset == 0 && horizontalOffset == 0)
        {
            FlurryAd.AdLayout flurryAdPivot;

            switch (adPivot)
            {
                case AdPivot.TopCentered:
                    flurryAdPivot = FlurryAd.AdLayout.TopOfScreen;
                    break;
                case AdPivot.BottomCentered:
                    flurryAdPivot = FlurryAd.AdLayout.BottomOfScreen;
                    break;
                default:
                    return;
            }
          
            FlurryAd.Instance().LoadBannerAd(FlurryAd.BannerAdType.Banner, flurryAdPivot, false);
        }
    }

    public override void HideBannerAds(bool destroy = false)
    {
        // Destroy removes the banner from the SDK, otherwise it is only hidden; the base call runs
        // after either.
        if (destroy)
        {
            FlurryAd.Instance().DestroyBannerAd();
        }
        else
        {
            FlurryAd.Instance().HideBannerAd();
        }

        base.HideBannerAds(destroy);
    }

    public override void RefreshBannerAds()
    {
    }

    public override void PreloadFullscreenAds()
    {
        
        Logger.Log(
         Logger.LogComponents.Ads, "Flurry - PreloadFullscreenAds");
        IsFullscreenAdsReady = false;
        FlurryAd.Instance().LoadInterstitialAd(true);
    }

    public override void DisplayFullscreenAds()
    {
                
        Logger.Log(
             Logger.LogComponents.Ads, "Showing Flurry fullscreen ads");


        FlurryAd.Instance().ShowInterstitialAd();
        // Preloading right after showing clears the ready flag until the next interstitial
        // arrives.
        PreloadFullscreenAds();
    }

    public override void EndSession()
    {
        FlurryAd.Instance().DisableAd();
        // These removals match the handlers added in StartSession, so the agent's events stop
        // updating this instance.
        FlurryAdAgent.OnFailedToReceiveAdInterstitial -= FlurryAdAgentOnFailedToReceiveAdInterstitial;
        FlurryAdAgent.OnReceiveAdInterstitial -= FlurryAdAgentOnReceiveAdInterstitial;
        FlurryAdAgent.OnPresentScreenInterstitial -= FlurryAdAgentOnPresentScreenInterstitial;
        FlurryAdAgent.OnDismissScreenInterstitial -= FlurryAdAgentOnDismissScreenInterstitial;
    }

    #endregion
}
