/*
 * NUnit fixture that builds a single-player creative Unity scene, generates a flat map from a
 * fixed seed, and checks block lookup, block removal, water placement and sky light on that map.
 * Setup creates scripts through a ScriptInstantiator and swaps the progress bar, mob generator,
 * player and input for Rhino Mocks stubs. It then wires the save file, chunk processor and map
 * optimizer together and hands the optimizer a chunk provider. Each test reads or edits the shared
 * Map, and teardown destroys the colliders container and everything the instantiator created.
 */
using System;
using System.Linq;
using NUnit.Framework;
using Assets.Scripts.Tools.FileProcessing;
using UnityEngine;
using Assets.Scripts.Events.Base;
using FBRLogger;
using Rhino.Mocks;

[TestFixture]
public class RandomMapTester : BaseTest
{
    /// <summary>
    /// Static, so every fixture instance shares it, and each setup overwrites it with a newly
    /// awakened optimizer.
    /// </summary>
    private static MapOptimizer _mapOptimizer;
    private ItemSet _itemSet;
    private Map _map;
    private Player _player;
    private ScriptInstantiator _scriptInstantiator;
    private EntityList _entities;

    [SetUp]
    public void RandomMapTesterSetUp ()
    {
        // FileBase, FileProcessor and the chunk pipeline below all use this one saved game, which
        // points at the "test1" map under the persistent data path.
        var savedGame = new SavedGame (string.Format (Constants.SavePathMap, OptionsStorage.PersistentDataPath, "test1"), "test");
        
        Globals.IsMultiplayerMode = false;
        Globals.GameType = GameType.Creative;

        _scriptInstantiator = new ScriptInstantiator ();

        // A ScriptHost left over from an earlier run is reused, not duplicated.
        if (ScriptHost.Instance == null) {
            _scriptInstantiator.InstantiateScript<ScriptHost>(true);
        }

        var audio = _scriptInstantiator.InstantiateScript<Audio>(false);
        var pfSoundSource = _scriptInstantiator.InstantiateScript<SoundSource>(true);
        // The sound source prefab is awakened and assigned before Audio itself is awakened.
        CallAwake(pfSoundSource);
        audio.SoundSourcePrefab = pfSoundSource;
        CallAwake(audio);
        _scriptInstantiator.InstantiateScript<AudioContainer>(true);
        var ui = _scriptInstantiator.InstantiateScript<UIRoot>(true);
        ui.gameObject.name = "UI";
        var hud = _scriptInstantiator.InstantiateScript<HUD>(false);
        hud.gameObject.AddComponent<UIRoot>();
        hud.gameObject.name = "UI";
        var barMock = MockRepository.GenerateMock<ProgressBar>();
        // Accepts any progress value and callback, any number of times, and SetTestInstance
        // registers the mock in place of a real bar.
        barMock.Stub(x=>x.SetProgress(Arg<int>.Is.Anything, Arg<Action>.Is.Anything)).IgnoreArguments().Repeat.Any();
        ProgressBar.SetTestInstance(barMock);
        _itemSet = _scriptInstantiator.InstantiateScript<ItemSet>(false);
        // All four atlases are set to empty instances before the ItemSet is awakened.
        _itemSet.AtlasOpaque = new Atlas();
        _itemSet.AtlasTranslucent = new Atlas();
        _itemSet.AtlasTransparent = new Atlas();
        _itemSet.AtlasItem = new Atlas();
        CallAwake(_itemSet);
        _map = _scriptInstantiator.InstantiateScript<Map>(true);
        _map.ItemSet = _itemSet;
        _entities = _scriptInstantiator.InstantiateScript<EntityList>(false);
        _entities.MobPrefabs = new EntityList.MobPrefabsContainer();
        CallAwake(_entities);
        var time = _scriptInstantiator.InstantiateScript<TimeController>(false);
        CallAwake(time);
        _scriptInstantiator.InstantiateScript<ThreadProcessor>(true);
        _player = InstantiatePlayer (_scriptInstantiator, _map);
        CallAwake(_player);
        _player.InitInventory(null, null, null);

        // FileBase is initialised with the saved game before SavedChunks and the ChunkProcessor
        // are created and awakened.
        FileBase.Init(savedGame);

        var savedChunks = _scriptInstantiator.InstantiateScript<SavedChunks>(true);
        CallAwake(savedChunks);
        Logger.Log("SavedChunks");
        var chunkProcessor = _scriptInstantiator.InstantiateScript<ChunkProcessor>(true);
        chunkProcessor.Init(new VersionPlatform("1.3", "iOS"));
        Logger.Log("ChunkProcessor");
        var level = _scriptInstantiator.InstantiateScript<Level>(true);
        // FileProcessor needs the saved game, chunk processor and level, then the saved chunks,
        // before the chunk provider below can be built on it.
        FileProcessor.Instance.Init(savedGame, chunkProcessor, level);
        FileProcessor.Instance.SetSavedChunks(savedChunks);

        var game = _scriptInstantiator.InstantiateScript<Game>(false);
        _mapOptimizer = _scriptInstantiator.InstantiateScript<MapOptimizer>(true);
        CallAwake(_mapOptimizer);
        game.MapOptimizer = _mapOptimizer;

        var mobGenerator = MockRepository.GenerateMock<MobGenerator>();
        // Decorate calls are stubbed with arguments ignored, so mob placement during generation
        // has no effect.
        mobGenerator.Stub(x=>x.Decorate(Arg<Vector3i[]>.Is.Anything, Arg<Brick[]>.Is.Anything, Arg<CreatureType>.Is.Anything)).IgnoreArguments();
        // Seed 555 here matches the seed passed to the optimizer's Init, so generation and
        // optimisation use the same seed.
        var mapGenerator = new MapGenerator (MapGenerator.GeneratorType.Flat, 555, true, mobGenerator);
        ChunkProviderBase chunkProvider = new SinglePlayerChunkProvider(mapGenerator, FileProcessor.Instance);
        // Starts the optimizer at (0, 36, 0) with unbounded extents over the flat generator.
        game.MapOptimizer.Init(chunkProvider, 555, new Vector3(0, 36, 0), Bounds2i.Infinite);
        var inputMock = MockRepository.GenerateMock<PlayerInput>();
        inputMock.Stub(x=>x.Enabled).Repeat.Any();
        var playerMock = MockRepository.GenerateMock<Player>();
        playerMock.Stub(x=>x.SetStrafingAndForward(Arg<float>.Is.Anything, Arg<float>.Is.Anything)).IgnoreArguments();
        game.Player = playerMock;
        game.UserInput = inputMock;
        game.Map = _map;
    }


    public void GeneratedMapSameSeedTest ()
    {
        Assert.IsTrue (_map.GetBlock (9, 63, 11).Id == 17);
        Assert.IsTrue (_map.GetBlock (10, 75, 11).Id == 18);

        Assert.IsTrue (_map.GetBlock (-3, 63, 5).Id == 2);
        Logger.Log (_map.GetBlock (-3, 63, 6).Name + ":" + _map.GetBlockData (-3, 63, 6).SkyLight);
        Assert.IsTrue (_map.GetBlock (-3, 63, 6).Id == 2);
    }

    [Test]
    public void ChunkletsAreGenerated ()
    {
        // Map is enumerated as a sequence of Chunk, and the test passes if it yields at least one.
        Assert.IsTrue( _map.Any<Chunk>());
    }

    [Test]
    public void GetLowestBlock ()
    {
        var blockData = _map.GetBlockData (0, 0, 0);
        Logger.Log ("Lowest Block: " + blockData.Name);
        // Expects bedrock at the origin, the bottom of the generated column.
        Assert.AreEqual (blockData.Id, (byte)BlockType.Bedrock);
    }

    [Test]
    public void GetBlock ()
    {
        var blockData = _map.GetBlockData (0, 1, 0);
        Assert.IsNotNull (blockData);
    }

    [Test]
    public void BreakBlock ()
    {
        var blockData = _map.GetBlockData (1, 1, 1);

        // Emptiness is captured before removal, so the assertion proves the block went from filled
        // to empty.
        var blockdataWasEmpty = blockData.IsEmpty;

        _map.RemoveBlock (new Vector3i(1, 1, 1));
        var newBlockData = _map.GetBlockData (1, 1, 1);
        Assert.IsTrue (newBlockData.IsEmpty && !blockdataWasEmpty);
    }

    [Test]
    public void AddWaterBlock ()
    {
        // The target cell must be empty before water is placed through SetBlockAndRecompute.
        Assert.IsTrue (_map.GetBlockData (2, 120, 2).IsEmpty);
        _map.SetBlockAndRecompute(new BlockData((byte)BlockType.Water, 0, 1, 1), new Vector3i(2, 120, 2), true);
        Assert.IsNotNull (_map.GetBlock (2, 120, 2).Translucent);
    }

    [Test]
    public void BreakBedrockBlock ()
    {
        _map.RemoveBlock (new Vector3i(0, 0, 0));
        // Removing bedrock is expected to leave the block in place.
        Assert.IsTrue (!_map.GetBlockData (0, 0, 0).IsEmpty);
    }

    [Test]
    public void SunlightOfAirBlock ()
    {
        // An air block this high is expected to carry sky light 15.
        Assert.IsTrue (_map.GetBlockData (2, 127, 2).SkyLight == 15, "Incorrect Skylight computation");
    }

    [TearDown]
    public void CleanUp ()
    {
        Logger.Log ("Random Map Cleanup");
        // DestroyImmediate removes the container at once, so the next setup starts without it.
        var toDestroy = GameObject.Find ("CollidersContainer");
        if (toDestroy != null) {
            UnityEngine.Object.DestroyImmediate (toDestroy);
        }

        // Destroys what the instantiator created during setup.
        _scriptInstantiator.CleanUp ();
    }
}
