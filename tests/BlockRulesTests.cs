/*
 * Checks digging and placing rules on a map built for each test: SetUp wakes an ItemSet, adds the
 * chunk at (0, 0) and puts bedrock at (5, 9, 5) under dirt at (5, 10, 5). Add<T> puts each script
 * on a game object of its own and records it, so TearDown destroys all of them.
 */
using System.Collections.Generic;
using NUnit.Framework;
using UnityEngine;

/// <summary>
/// Block rules the fixtures leave unchecked, on a map of one chunk of its own.
/// </summary>
[TestFixture]
public class BlockRulesTests
{
    /// <summary>
    /// Replaces the particle effect with a record of position, item id and count for each call, so
    /// a test can compare the calls as strings.
    /// </summary>
    private class ParticlesRecorder : BlockCrushParticles
    {
        public readonly List<string> Shown = new List<string>();

        public override void ShowCrushParticles(Vector3i position, Item item, int count)
        {
            Shown.Add(position + " " + item.Id + " " + count);
        }
    }

    private readonly List<GameObject> _scene = new List<GameObject>();
    private Map _map;

    private T Add<T>() where T : MonoBehaviour
    {
        var gameObject = new GameObject(typeof(T).Name);
        _scene.Add(gameObject);
        return gameObject.AddComponent<T>();
    }

    [SetUp]
    public void SetUp()
    {
        _map = Add<Map>();
        _map.ItemSet = Add<ItemSet>();
        _map.ItemSet.gameObject.SendMessage("Awake");
        _map.AddChunk(new Chunk(new Vector2i(0, 0)));
        _map.SetBlockAndRecompute(new BlockData((byte)BlockType.Bedrock), new Vector3i(5, 9, 5));
        _map.SetBlockAndRecompute(new BlockData((byte)BlockType.Dirt), new Vector3i(5, 10, 5));
    }

    [TearDown]
    public void TearDown()
    {
        _scene.ForEach(Object.DestroyImmediate);
        _scene.Clear();
    }

    [Test]
    public void DiggingShowsTheParticlesOfEveryBlockItRemovesButLeavesBedrock()
    {
        var particles = Add<ParticlesRecorder>();
        particles.gameObject.SendMessage("Awake");
        // A torch beside the dirt; the test expects digging the dirt to remove it as well.
        _map.SetBlockAndRecompute(new BlockData(Block.Torch, 2, 0, 0), new Vector3i(6, 10, 5));
        var game = Add<Game>();

        // Bedrock must survive digging and show no particles; the list expects entries only for
        // the dirt and then the torch, each with a count of 4.
        game.DigBlock(_map, _map.GetBlock(5, 9, 5), new Vector3i(5, 9, 5));
        game.DigBlock(_map, _map.GetBlock(5, 10, 5), new Vector3i(5, 10, 5), 0.5f);

        Assert.AreEqual((byte)BlockType.Bedrock, _map.GetBlockData(5, 9, 5).Id);
        Assert.IsNull(_map.GetBlock(6, 10, 5));
        CollectionAssert.AreEqual(new[] { "(5, 10, 5) 2 4", "(6, 10, 5) 90 4" }, particles.Shown);
    }

    [Test]
    public void OnlySurvivalPlacementUsesUpTheStack()
    {
        _map.Player = Add<Player>();
        var stack = new ItemStack((int)BlockType.Dirt, 64);
        // Globals.GameType is static, so it is saved here and restored before the asserts.
        GameType gameType = Globals.GameType;

        Globals.GameType = GameType.Creative;
        Assert.IsTrue(_map.UseItem(new Ray(new Vector3(-5, 13, 5), new Vector3(0f, -1f, 0f)), stack));
        Globals.GameType = GameType.Survival;
        // The same downward ray, started one unit higher; of the two placements only the survival
        // one takes an item, so 64 becomes 63, and dirt must stand at (5, 12, 5) afterwards.
        Assert.IsTrue(_map.UseItem(new Ray(new Vector3(-5, 14, 5), new Vector3(0f, -1f, 0f)), stack));
        Globals.GameType = gameType;

        Assert.AreEqual(63, stack.StackSize);
        Assert.AreEqual((byte)BlockType.Dirt, _map.GetBlockData(5, 12, 5).Id);
    }
}
