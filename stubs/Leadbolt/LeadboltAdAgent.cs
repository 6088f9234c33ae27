// Stand-in for the ad SDK's LeadboltAdAgent (see README.md). The native side calls its public
// instance methods by name with the ad type's name, as UnitySendMessage does; a test or the example
// may call them in its place.
using System;
using UnityEngine;

public class LeadboltAdAgent : MonoBehaviour
{
    public static event Action<LeadboltAdType> OnAdLoaded;
    public static event Action<LeadboltAdType> OnAdClicked;
    public static event Action<LeadboltAdType> OnAdClosed;
    public static event Action<LeadboltAdType> OnAdCompleted;
    public static event Action<LeadboltAdType> OnAdFailed;
    public static event Action<LeadboltAdType> OnAdProgress;
    public static event Action<LeadboltAdType> OnAdAlreadyCompleted;
    public static event Action<LeadboltAdType> OnAdPaused;
    public static event Action<LeadboltAdType> OnAdResumed;
    public static event Action<LeadboltAdType> OnAdCached;

    /// <summary>
    /// Keeps the first listener's object; a later one is destroyed, so one listener remains.
    /// </summary>
    public static void RetainGameObject(ref bool instanceFound, GameObject gameObject)
    {
        if (instanceFound)
        {
            Destroy(gameObject);
        }
        instanceFound = true;
    }

    public void AdLoaded(string adType)
    {
        if (OnAdLoaded != null)
        {
            OnAdLoaded(Parse(adType));
        }
    }

    public void AdClicked(string adType)
    {
        if (OnAdClicked != null)
        {
            OnAdClicked(Parse(adType));
        }
    }

    public void AdClosed(string adType)
    {
        if (OnAdClosed != null)
        {
            OnAdClosed(Parse(adType));
        }
    }

    public void AdCompleted(string adType)
    {
        if (OnAdCompleted != null)
        {
            OnAdCompleted(Parse(adType));
        }
    }

    public void AdFailed(string adType)
    {
        if (OnAdFailed != null)
        {
            OnAdFailed(Parse(adType));
        }
    }

    public void AdProgress(string adType)
    {
        if (OnAdProgress != null)
        {
            OnAdProgress(Parse(adType));
        }
    }

    public void AdAlreadyCompleted(string adType)
    {
        if (OnAdAlreadyCompleted != null)
        {
            OnAdAlreadyCompleted(Parse(adType));
        }
    }

    public void AdPaused(string adType)
    {
        if (OnAdPaused != null)
        {
            OnAdPaused(Parse(adType));
        }
    }

    public void AdResumed(string adType)
    {
        if (OnAdResumed != null)
        {
            OnAdResumed(Parse(adType));
        }
    }

    public void AdCached(string adType)
    {
        if (OnAdCached != null)
        {
            OnAdCached(Parse(adType));
        }
    }

    private static LeadboltAdType Parse(string adType)
    {
        return (LeadboltAdType)Enum.Parse(typeof(LeadboltAdType), adType);
    }
}
