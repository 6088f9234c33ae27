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
        Raise(OnAdLoaded, adType);
    }

    public void AdClicked(string adType)
    {
        Raise(OnAdClicked, adType);
    }

    public void AdClosed(string adType)
    {
        Raise(OnAdClosed, adType);
    }

    public void AdCompleted(string adType)
    {
        Raise(OnAdCompleted, adType);
    }

    public void AdFailed(string adType)
    {
        Raise(OnAdFailed, adType);
    }

    public void AdProgress(string adType)
    {
        Raise(OnAdProgress, adType);
    }

    public void AdAlreadyCompleted(string adType)
    {
        Raise(OnAdAlreadyCompleted, adType);
    }

    public void AdPaused(string adType)
    {
        Raise(OnAdPaused, adType);
    }

    public void AdResumed(string adType)
    {
        Raise(OnAdResumed, adType);
    }

    public void AdCached(string adType)
    {
        Raise(OnAdCached, adType);
    }

    private static void Raise(Action<LeadboltAdType> adEvent, string adType)
    {
        if (adEvent != null)
        {
            adEvent((LeadboltAdType)Enum.Parse(typeof(LeadboltAdType), adType));
        }
    }
}
