// Stand-in for the ad SDK's FlurryAdAgent, the script on the "FlurryAdAgent" prefab (see README.md).
// The native side calls its public methods by name with a string, as UnitySendMessage does; a test
// or the example may call them in its place.
using System;
using UnityEngine;

public class FlurryAdAgent : MonoBehaviour
{
    public string adSpaceTopBannerAndroid;
    public string adSpaceFullScreenAndroid;
    public string apiKeyAndroid;
    public bool testMode;

    public static event Action<string> OnFailedToReceiveAdInterstitial;
    public static event Action OnReceiveAdInterstitial;
    public static event Action OnPresentScreenInterstitial;
    public static event Action OnDismissScreenInterstitial;

    public void FailedToReceiveAdInterstitial(string error)
    {
        if (OnFailedToReceiveAdInterstitial != null)
        {
            OnFailedToReceiveAdInterstitial(error);
        }
    }

    public void ReceiveAdInterstitial(string message)
    {
        if (OnReceiveAdInterstitial != null)
        {
            OnReceiveAdInterstitial();
        }
    }

    public void PresentScreenInterstitial(string message)
    {
        if (OnPresentScreenInterstitial != null)
        {
            OnPresentScreenInterstitial();
        }
    }

    public void DismissScreenInterstitial(string message)
    {
        if (OnDismissScreenInterstitial != null)
        {
            OnDismissScreenInterstitial();
        }
    }
}
