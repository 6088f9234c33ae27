/*
 * Runs the world the way Game.Start does rather than through the fixtures' hand-made set-ups.
 * StartScene builds the scene's objects, wires them to Game, sends Awake to all of them and only
 * then Start, and hands the objects back so the caller can destroy them. Saving is checked by
 * tearing one scene down and starting a second under the same SaveName; generation is checked by
 * running a flat MapGenerator against a woken EntityList.
 */
using NUnit.Framework;
using UnityEngine;

/// <summary>
/// The world as Game.Start sets it going, outside the fixtures' hand-made set-ups.
/// </summary>
[TestFixture]
public class WorldTests
{
    /// <summary>
    /// A scene as the host makes it, woken and started: Game.Start opens the save and builds the
    /// map around the player.
    /// </summary>
    private static GameObject[] StartScene(out Map map, out Player player)
    {
        // RandomMapTester leaves its mock bar installed, which would hold back the completion.
        ProgressBar.SetTestInstance(null);
        var itemSet = new GameObject("ItemSet").AddComponent<ItemSet>();
        map = new GameObject("Map").AddComponent<Map>();
        map.ItemSet = itemSet;
        player = new GameObject("Player").AddComponent<Player>();
        var game = new GameObject("Game").AddComponent<Game>();
        // Both scenes in the carry-over test use this save name, so the second one opens what the
        // first left behind.
        game.SaveName = "WorldTests";
        game.Map = map;
        game.Player = player;
        game.UserInput = new GameObject("PlayerInput").AddComponent<PlayerInput>();
        game.MapOptimizer = new GameObject("MapOptimizer").AddComponent<MapOptimizer>();
        var entities = new GameObject("EntityList").AddComponent<EntityList>();
        // A prefab container with nothing set in it.
        entities.MobPrefabs = new EntityList.MobPrefabsContainer();
        GameObject[] scene = { itemSet.gameObject, entities.gameObject, map.gameObject, player.gameObject, game.MapOptimizer.gameObject, game.UserInput.gameObject, game.gameObject };
        // Every object gets Awake before any object gets Start, as the host orders them; within
        // each pass, the array's order decides which object runs first.
        foreach (string message in new[] { "Awake", "Start" })
        {
            foreach (GameObject gameObject in scene)
            {
                gameObject.SendMessage(message);
            }
        }
        // Player input is expected to be on once Start has finished.
        Assert.IsTrue(game.UserInput.Enabled);
        return scene;
    }

    [Test]
    public void BlockAndInventoryCarryOverToTheNextScene()
    {
        Map map;
        Player player;
        GameObject[] scene = StartScene(out map, out player);
        map.SetBlockAndRecompute(new BlockData(Block.Torch), new Vector3i(3, 50, 3));
        player.Inventory[5] = new ItemStack(Block.Cobblestone, 12);
        // Destroying the first scene ends it before the second scene starts on the same save.
        foreach (GameObject gameObject in scene)
        {
            Object.DestroyImmediate(gameObject);
        }

        StartScene(out map, out player);
        Assert.AreEqual(Block.Torch, map.GetBlockData(3, 50, 3).Id);
        // The torch's block light must come back as well, not only its id.
        Assert.AreEqual(14, map.GetBlockData(3, 50, 3).BlockLight);
        Assert.AreEqual(new ItemStack(Block.Cobblestone, 12), player.Inventory[5]);
    }

    [Test]
    public void GeneratorPutsCreaturesThroughTheEntityList()
    {
        var entities = new GameObject("EntityList").AddComponent<EntityList>();
        var prefab = new GameObject("Creature").AddComponent<Mob>();
        entities.MobPrefabs = new EntityList.MobPrefabsContainer { Creatures = new[] { prefab } };
        entities.gameObject.SendMessage("Awake");

        // Generates chunk (0, 0) as flat ground with a MobGenerator; the test expects the creature
        // to come from the EntityList's prefab.
        new MapGenerator(MapGenerator.GeneratorType.Flat, 1, true, new MobGenerator(1)).Generate(new Vector2i(0, 0));
        // Renaming the prefab leaves the spawned creature as the object that Find matches by the
        // name Creature.
        prefab.name = "Prefab";

        GameObject creature = GameObject.Find("Creature");
        // The creature stands one unit above the top of the flat ground.
        Assert.AreEqual(MapGenerator.FlatGroundTop + 1, creature.transform.position.y);
        // No helper tracks these objects, so the creature, the list and the prefab are destroyed
        // by hand.
        Object.DestroyImmediate(creature);
        Object.DestroyImmediate(entities.gameObject);
        Object.DestroyImmediate(prefab.gameObject);
    }
}
