// Stand-in for the game's StoreManager over the app store's billing, which is not rebuilt (see
// README.md). Nothing can be bought here: once its configuration is loaded, remove-ads is on offer.
using System;
using UnityEngine;

public class StoreManager : MonoBehaviour
{
    public static StoreManager Instance { get; private set; }

    public event Action ConfigLoaded;

    public bool IsConfigLoaded { get; private set; }

    public bool IsRemoveAdsAvailable
    {
        get { return IsConfigLoaded; }
    }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Not in the game's store: the configuration loads only when a test or the example calls this.
    /// </summary>
    public void LoadConfig()
    {
        IsConfigLoaded = true;
        if (ConfigLoaded != null)
        {
            ConfigLoaded();
        }
    }
}
