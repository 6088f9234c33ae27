/*
 * Stands in for the engine for one scene. It creates one object per component type and wires the
 * references each component expects. It then sends Awake to every object, then OnEnable to every
 * object, then Start, so every Awake has run before any Start. After five frame advances it logs
 * the block under the player and destroys every object. Each message reaches the objects in the
 * order Scene recorded them.
 */
using System.Collections.Generic;
using Assets.Scripts.Events.Base;
using UnityEngine;

/// <summary>
/// Plays Unity's part for one scene: makes its objects with their inspector fields set, wakes
/// and starts them, runs a few frames, then destroys the scene.
/// </summary>
public static class Program
{
    private static readonly List<GameObject> Scene = new List<GameObject>();

    private static T Add<T>() where T : MonoBehaviour
    {
        var gameObject = new GameObject(typeof(T).Name);
        Scene.Add(gameObject);
        return gameObject.AddComponent<T>();
    }

    public static int Main()
    {
        var audio = Add<Audio>();
        audio.SoundSourcePrefab = Add<SoundSource>();
        audio.ButtonClick = new AudioClip();
        Add<AudioContainer>();
        Add<ScriptHost>();
        var ui = Add<UIRoot>();
        ui.name = "UI";
        Add<HUD>();
        var itemSet = Add<ItemSet>();
        itemSet.AtlasOpaque = new Atlas();
        itemSet.AtlasTranslucent = new Atlas();
        itemSet.AtlasTransparent = new Atlas();
        itemSet.AtlasItem = new Atlas();
        // An empty prefab list, so SpawnMob returns null for any non-negative index.
        Add<EntityList>().MobPrefabs = new EntityList.MobPrefabsContainer();
        var map = Add<Map>();
        map.ItemSet = itemSet;
        Add<TimeController>();
        Add<ThreadProcessor>();
        var player = Add<Player>();
        player.gameObject.AddComponent<Rigidbody>();
        player.gameObject.AddComponent<BodyTrigger>();
        // One cell above the flat ground's top, so the cell read at FlatGroundTop at the end is
        // the one under the player; it is set before the Start pass, which hands this position to
        // MapOptimizer.Init.
        player.transform.position = new Vector3(0f, MapGenerator.FlatGroundTop + 1, 0f);
        Add<PlayerModel>().transform.parent = player.transform;
        var game = Add<Game>();
        // Game.Start reads Player, MapOptimizer and UserInput, so they are set before any message
        // goes out.
        game.Map = map;
        game.Player = player;
        game.UserInput = Add<PlayerInput>();
        game.MapOptimizer = Add<MapOptimizer>();

        Add<StoreManager>();
        Add<AdsManager>();
        Add<LeadboltAdListener>();
        Add<VungleAdListener>();
        var button = Add<UIButtonAdv>();
        button.Background = button.gameObject.AddComponent<UIWidget>();
        var removeAds = Add<RemoveAdsButtonController>();
        removeAds.RemoveAdsButton = button;
        removeAds.CurrentCamera = removeAds.gameObject.AddComponent<Camera>();

        foreach (string message in new[] { "Awake", "OnEnable", "Start" })
        {
            foreach (GameObject gameObject in Scene.ToArray())
            {
                gameObject.SendMessage(message);
            }
        }
        for (var frame = 0; frame < 5; frame++)
        {
            FrameLoop.Advance(0.02f);
        }
        Debug.Log("Block under the player: " + map.GetBlockData(0, MapGenerator.FlatGroundTop, 0).Name);
        foreach (GameObject gameObject in Scene)
        {
            // Destroying the AdsManager object runs its OnDestroy, which ends the ad session if
            // one started.
            Object.DestroyImmediate(gameObject);
        }
        return 0;
    }
}
