// Stand-in for the ad SDK's VungleAd (see README.md): touching it puts the VungleAdAgent, which the
// native side calls, in the scene.
using UnityEngine;

public class VungleAd
{
    private static readonly VungleAd _instance = new VungleAd();

    public static VungleAd Instance()
    {
        if (GameObject.Find("VungleAdAgent") == null)
        {
            new GameObject("VungleAdAgent").AddComponent<VungleAdAgent>();
        }
        return _instance;
    }
}
