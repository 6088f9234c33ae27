using UnityEngine;

// Copy this script into your first scene if you use the Vungle Unity Plugin.
// It listens to Vungle Delegate events and keeps a single listener GameObject alive.

// debug - Check this checkbox if you want to see Debug messages from this script. 

public class VungleAdListener : MonoBehaviour
{
	// Change to false if you don't want debug messages.
	public bool debug = true;

	// No need to change our member variables here.
	private static bool _instanceFound = false;

    // Load the Vungle Plugin if not done so already.
    void Awake()
	{
		// Use Awake to check if a listener has already been created, if it has don't destroy the gameobject
		// No need to change this function, unless you want to add custom code here.
		VungleAdAgent.RetainGameObject(ref _instanceFound, gameObject);

		// Load Vungle by touching the VungleAd instance.
		VungleAd.Instance();
	}

	/// <summary>
	/// Subscribes on each enable; OnDisable must remove the same five handlers to avoid duplicate
	/// log lines after a re-enable.
	/// </summary>
	void OnEnable()
	{
		// Add Vungle Delegates to this File
		// No need to change this function, unless you want to add custom code here.
		VungleAdAgent.OnAdCached += OnAdCached;
		VungleAdAgent.OnFailedToCacheAd += OnFailedToCacheAd;
		VungleAdAgent.OnAdStarted += OnAdStarted;
		VungleAdAgent.OnAdEnded += OnAdEnded;
		VungleAdAgent.OnAdViewed += OnAdViewed;
	}
	
	/// <summary>
	/// Unsubscribing here stops the static agent events from calling a disabled or destroyed
	/// listener.
	/// </summary>
	void OnDisable()
	{
		// Remove Vungle Delegates
		// No need to change this function, unless you want to add custom code here.
		VungleAdAgent.OnAdCached -= OnAdCached;
		VungleAdAgent.OnFailedToCacheAd -= OnFailedToCacheAd;
		VungleAdAgent.OnAdStarted -= OnAdStarted;
		VungleAdAgent.OnAdEnded -= OnAdEnded;
		VungleAdAgent.OnAdViewed -= OnAdViewed;
	}


	// Vungle Delegate Functions
	// Add more monetizing code here to further monetize your game.
	// For example: When the video is complete we can give the player an award for making it to the
	// end of the video advertisement.

    private void OnAdCached(){if (debug)Debug.Log(GetType() + " - OnAdCached() Fired.");}

	/// <summary>
	/// The error text from the plugin is logged as given; it may be empty.
	/// </summary>
	private void OnFailedToCacheAd(string err){if (debug)Debug.Log(GetType() + " - OnFailedToCacheAd() Fired. Error: " + err);}

    private void OnAdStarted(){if (debug)Debug.Log(GetType() + " - OnAdStarted() Fired.");}

	private void OnAdEnded(){if (debug)Debug.Log(GetType() + " - OnAdEnded() Fired.");}

	/// <summary>
	/// Both durations are in seconds; isCompletedView comes from the plugin and is not derived from
	/// the two times here.
	/// </summary>
	private void OnAdViewed(float watchedSeconds, float videoDurationSeconds, bool isCompletedView){
			if (debug){
			// {1:f2} rounds to two decimals, so 12.345 seconds prints as 12.35.
			string log = string.Format("{0} - OnAdViewed() Fired. watchedSeconds: {1:f2}, videoDurationSeconds: {2:f2}, isCompletedView: {3}",
			           GetType(), watchedSeconds, videoDurationSeconds, isCompletedView);
			Debug.Log(log);
		}
	}


}
