using UnityEngine;

// Copy this script into your first scene if you use the Leadbolt Unity Plugin.
// It listens to Leadbolt Delegate events and keeps a single listener GameObject alive.

// debug - Check this checkbox if you want to see Debug messages from this script. 

public class LeadboltAdListener : MonoBehaviour
{
	// Change to false if you don't want debug messages.
	public bool debug = true;

	// No need to change our member variables here.
	private static bool _instanceFound = false;

    // Load the Leadbolt Plugin
    void Awake()
	{
		// Use Awake to check if a listener has already been created, if it has don't destroy the gameobject
		// No need to change this function, unless you want to add custom code here.
		LeadboltAdAgent.RetainGameObject(ref _instanceFound, gameObject);

		// Load Leadbolt by touching the LeadboltAd instance.
		LeadboltAd.Instance();
	}

	/// <summary>
	/// Runs on every enable, so each handler is added once per enable and must be matched by the
	/// removal in OnDisable.
	/// </summary>
	void OnEnable()
	{
		// Add Leadbolt Delegates to this File
		// No need to change this function, unless you want to add custom code here.
		LeadboltAdAgent.OnAdLoaded += OnAdLoaded;
		// Every event added here needs a matching removal in OnDisable, or the handler is left on
		// the static event.
		LeadboltAdAgent.OnAdClicked += OnAdClicked;
		LeadboltAdAgent.OnAdClosed += OnAdClosed;
		LeadboltAdAgent.OnAdCompleted += OnAdCompleted;
		LeadboltAdAgent.OnAdFailed += OnAdFailed;
		LeadboltAdAgent.OnAdProgress += OnAdProgress;
		LeadboltAdAgent.OnAdAlreadyCompleted += OnAdAlreadyCompleted;
		LeadboltAdAgent.OnAdPaused += OnAdPaused;
		LeadboltAdAgent.OnAdResumed += OnAdResumed;
		// OnAdCached is added last here; keep this list and the one in OnDisable the same length.
		LeadboltAdAgent.OnAdCached += OnAdCached;
	}
	
	/// <summary>
	/// Removes exactly the handlers added in OnEnable; otherwise the static agent events would keep
	/// calling this component after it is disabled or destroyed.
	/// </summary>
	void OnDisable()
	{
		// Remove Leadbolt Delegates
		// No need to change this function, unless you want to add custom code here.
		LeadboltAdAgent.OnAdLoaded -= OnAdLoaded;
		// Keep this list in step with OnEnable, since a handler added twice needs two removals.
		LeadboltAdAgent.OnAdClicked -= OnAdClicked;
		LeadboltAdAgent.OnAdClosed -= OnAdClosed;
		LeadboltAdAgent.OnAdCompleted -= OnAdCompleted;
		LeadboltAdAgent.OnAdFailed -= OnAdFailed;
		LeadboltAdAgent.OnAdProgress -= OnAdProgress;
		LeadboltAdAgent.OnAdAlreadyCompleted -= OnAdAlreadyCompleted;
		LeadboltAdAgent.OnAdPaused -= OnAdPaused;
		LeadboltAdAgent.OnAdResumed -= OnAdResumed;
		LeadboltAdAgent.OnAdCached -= OnAdCached;
	}


	// Leadbolt Delegate Functions
	// Add more monetizing code here to further monetize your game.
	// For example: When the video is complete we can give the player an award for making it to the
	// end of the video advertisement.

    private void OnAdLoaded(LeadboltAdType adType){if (debug)Debug.Log(GetType() + " - OnAdLoaded() Fired. adType -> " + adType);}

	/// <summary>
	/// Each handler only logs while debug is true; reward or game logic for an ad type goes in
	/// these bodies.
	/// </summary>
	private void OnAdClicked(LeadboltAdType adType){if (debug)Debug.Log(GetType() + " - OnAdClicked() Fired. adType -> " + adType);}

    private void OnAdClosed(LeadboltAdType adType){if (debug)Debug.Log(GetType() + " - OnAdClosed() Fired. adType -> " + adType);}

	private void OnAdCompleted(LeadboltAdType adType){if (debug)Debug.Log(GetType() + " - OnAdCompleted() Fired. adType -> " + adType);}

	/// <summary>
	/// Failures are logged like any other event, with only the ad type and no error detail.
	/// </summary>
	private void OnAdFailed(LeadboltAdType adType){if (debug)Debug.Log(GetType() + " - OnAdFailed() Fired. adType -> " + adType);}

	private void OnAdProgress(LeadboltAdType adType){if (debug)Debug.Log(GetType() + " - OnAdProgress() Fired. adType -> " + adType);}

	private void OnAdAlreadyCompleted(LeadboltAdType adType){if (debug)Debug.Log(GetType() + " - OnAdAlreadyCompleted() Fired. adType -> " + adType);}

	private void OnAdPaused(LeadboltAdType adType){if (debug)Debug.Log(GetType() + " - OnAdPaused() Fired. adType -> " + adType);}

	private void OnAdResumed(LeadboltAdType adType){if (debug)Debug.Log(GetType() + " - OnAdResumed() Fired. adType -> " + adType);}

	private void OnAdCached(LeadboltAdType adType){if (debug)Debug.Log(GetType() + " - OnAdCached() Fired. adType -> " + adType);}

}
