// Stand-in for the ad SDK's VungleAdAgent (see README.md). The native side calls its public instance
// methods by name with a string, as UnitySendMessage does; a test or the example may call them in
// its place.
using System;
using System.Globalization;
using UnityEngine;

public class VungleAdAgent : MonoBehaviour
{
    public static event Action OnAdCached;
    public static event Action<string> OnFailedToCacheAd;
    public static event Action OnAdStarted;
    public static event Action OnAdEnded;
    public static event Action<float, float, bool> OnAdViewed;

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

    public void AdCached(string message)
    {
        if (OnAdCached != null)
        {
            OnAdCached();
        }
    }

    public void FailedToCacheAd(string error)
    {
        if (OnFailedToCacheAd != null)
        {
            OnFailedToCacheAd(error);
        }
    }

    public void AdStarted(string message)
    {
        if (OnAdStarted != null)
        {
            OnAdStarted();
        }
    }

    public void AdEnded(string message)
    {
        if (OnAdEnded != null)
        {
            OnAdEnded();
        }
    }

    /// <summary>
    /// The view comes as "watched seconds,video seconds,completed", e.g. "12.5,30,True".
    /// </summary>
    public void AdViewed(string view)
    {
        string[] parts = view.Split(',');
        if (OnAdViewed != null)
        {
            OnAdViewed(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), bool.Parse(parts[2]));
        }
    }
}
