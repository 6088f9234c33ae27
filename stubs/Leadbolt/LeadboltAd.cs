// Stand-in for the ad SDK's LeadboltAd (see README.md): touching it puts the LeadboltAdAgent, which
// the native side calls, in the scene.
using UnityEngine;

public class LeadboltAd
{
    private static readonly LeadboltAd _instance = new LeadboltAd();

    public static LeadboltAd Instance()
    {
        if (GameObject.Find("LeadboltAdAgent") == null)
        {
            new GameObject("LeadboltAdAgent").AddComponent<LeadboltAdAgent>();
        }
        return _instance;
    }
}
