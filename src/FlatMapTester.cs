/*
 * Builds a single-player flat world with seed 555 in a hand-wired Unity scene, then checks block
 * reads, block edits and light values on it. SetUp creates each component through
 * ScriptInstantiator and calls Awake by hand only after that component's fields are assigned. It
 * then gives the MapOptimizer a chunk provider built from the FileProcessor singleton and a
 * generator backed by a mocked MobGenerator. Tests read and change the world through _map, and the
 * light tests assert SkyLight and BlockLight after RemoveBlock or SetBlockAndRecompute. TearDown
 * destroys the colliders container and lets ScriptInstantiator clean up what it created.
 */
using System.Linq;
using Assets.Scripts.Creatures;
using Assets.Scripts.Tools.FileProcessing;
using ICSharpCode.SharpZipLib.Zip;
using NUnit.Framework;
using UnityEngine;
using Assets.Scripts.Events.Base;
using FBRLogger;
using Rhino.Mocks;
using Assets.Scripts.Network;
using Assets.Scripts.Tools;
using Assets.Scripts.Tools.Geom;

[TestFixture]
public class FlatMapTester : BaseTest
{
    #region Init

    /// <summary>
    /// Static, so it is shared by every instance of the fixture; each SetUp overwrites it with a
    /// new MapOptimizer.
    /// </summary>
    private static MapOptimizer _mapOptimizer;
    private ItemSet _itemSet;
    private Map _map;
    private Player _player;
    /// <summary>
    /// Set by PrepareAreaForComplexLightTest once the pit is carved, so later calls on the same
    /// fixture instance skip the carving.
    /// </summary>
    private bool _preparedForComplexLightTest;
    private ScriptInstantiator _scriptInstantiator;
    private EntityList _entities;

    /// <summary>
    /// Runs before every test. Each component's fields are assigned before CallAwake on that
    /// component, and FileBase and FileProcessor are initialised before the MapOptimizer receives
    /// its chunk provider.
    /// </summary>
    [SetUp]
    public void FlatMapTesterSetup()
    {
        var savedGame = new SavedGame(string.Format(Constants.SavePathMap, OptionsStorage.PersistentDataPath, "test1"), "test");
        
        // Globals are set before any component is created.
        Globals.IsMultiplayerMode = false;
        Globals.GameType = GameType.Creative;

        _scriptInstantiator = new ScriptInstantiator();

        var audio = _scriptInstantiator.InstantiateScript<Audio>(false);
        // The sound source is awakened before it becomes Audio's prefab and before Audio itself is
        // awakened.
        var sound = _scriptInstantiator.InstantiateScript<SoundSource>(true);
        
        CallAwake(sound);
        audio.SoundSourcePrefab = sound;

        CallAwake(audio);

        _scriptInstantiator.InstantiateScript<AudioContainer>(true);

        // A ScriptHost is created only when no instance already exists, so a host left by an
        // earlier test is reused.
        if (ScriptHost.Instance == null)
        {
            _scriptInstantiator.InstantiateScript<ScriptHost>(true);
        }

        var hud = _scriptInstantiator.InstantiateScript<HUD>(false);
        hud.gameObject.AddComponent<UIRoot>();
        hud.gameObject.name = @"UI";

        // Four empty atlases are assigned before the ItemSet's Awake runs.
        _itemSet = _scriptInstantiator.InstantiateScript<ItemSet>(false);
        _itemSet.AtlasOpaque = new Atlas();
        _itemSet.AtlasTranslucent = new Atlas();
        _itemSet.AtlasTransparent = new Atlas();
        _itemSet.AtlasItem = new Atlas();
        
        CallAwake(_itemSet);

        _entities = _scriptInstantiator.InstantiateScript<EntityList>(false);
        _entities.MobPrefabs = new EntityList.MobPrefabsContainer();
        
        CallAwake(_entities);

        _map = _scriptInstantiator.InstantiateScript<Map>(true);
        _map.ItemSet = _itemSet;

        var time = _scriptInstantiator.InstantiateScript<TimeController>(false);

        CallAwake(time);

        _scriptInstantiator.InstantiateScript<ThreadProcessor>(true);

        // _player is a real Player. Its inventory is initialised with three nulls, and game.Player
        // is later set to a mock instead.
        _player = InstantiatePlayer(_scriptInstantiator, _map);

        CallAwake(_player);

        _player.InitInventory(null, null, null);

        // FileBase is given the save before SavedChunks is awakened.
        FileBase.Init(savedGame);

        var saves = _scriptInstantiator.InstantiateScript<SavedChunks>(true);

        CallAwake(saves);

        var chunkProcessor = (_scriptInstantiator.InstantiateScript<ChunkProcessor>(true));
        chunkProcessor.Init(new VersionPlatform("1.3", "iOS"));

        var level = _scriptInstantiator.InstantiateScript<Level>(true);

        // The FileProcessor singleton receives the save, the chunk processor and the level first,
        // then the saved chunks.
        FileProcessor.Instance.Init(savedGame, chunkProcessor, level);
        FileProcessor.Instance.SetSavedChunks(saves);

        var game = _scriptInstantiator.InstantiateScript<Game>(false);

        _mapOptimizer = _scriptInstantiator.InstantiateScript<MapOptimizer>(true);

        CallAwake(_mapOptimizer);

        game.MapOptimizer = _mapOptimizer;

        // IgnoreArguments makes the stub match any Decorate call, not only the one with nulls and
        // CreatureType.Creature.
        MobGenerator mobGeneratorMock = MockRepository.GenerateMock<MobGenerator>();
        mobGeneratorMock.Stub(x => x.Decorate(null, null, CreatureType.Creature)).IgnoreArguments();         

        // A flat generator with seed 555. MapOptimizer.Init below uses the same seed.
        var mapGenerator = new MapGenerator(MapGenerator.GeneratorType.Flat, 555, true, mobGeneratorMock);

        PlayerInput playerInputMock = MockRepository.GenerateMock<PlayerInput>();
        // Repeat.Any lets Enabled be read any number of times.
        playerInputMock.Stub(x => x.Enabled).Repeat.Any();

        Player playerMock = MockRepository.GenerateMock<Player>();        
        playerMock.Stub(x => x.SetStrafingAndForward(0, 0)).IgnoreArguments();

        // The provider combines generation with file loading. The optimizer starts at (0, 36, 0)
        // and is not limited in area.
        var provider = new SinglePlayerChunkProvider(mapGenerator, FileProcessor.Instance);
        game.MapOptimizer.Init(provider, 555, new Vector3(0f, 36f, 0f), Bounds2i.Infinite);
        game.MapOptimizer.InitialBuildCompleted += MapOptimizerInitialBuildCompleted;

        game.Player = playerMock;
        game.UserInput = playerInputMock;
        game.Map = _map;
    }

    /// <summary>
    /// Logs the name of the block at (0, 30, 0) once the optimizer reports its initial build
    /// finished.
    /// </summary>
    private void MapOptimizerInitialBuildCompleted()
    {
        Logger.Log("!!!!!! MapOptimizerInitialBuildCompleted");
        Logger.Log(_map.GetBlockData(0, 30, 0).Block.Name);
    }

    #endregion

    #region Tests

    [Test]
    public void ChunkletsAreGenerated()
    {
        // Uses Linq's Any over the map's enumeration, so it passes only if the map yields at least
        // one element.
        Assert.IsTrue(_map.Any());        
    }

    [Test]
    public void GetLowestBlock()
    {
        // The world's bottom layer at y = 0 is expected to be bedrock. The enum is cast to byte to
        // match Id.
        Assert.AreEqual(_map.GetBlockData(0, 0, 0).Id, (byte)BlockType.Bedrock);        
    }

    [Test]
    public void GetBlock()
    {
        var block = _map.GetBlockData(0, 35, 0);
        Assert.IsNotNull(block);
    }

    [Test]
    public void BreakBlock()
    {
        // Emptiness is read before removal, so the assertion proves the cell changed from filled
        // to empty.
        var originalBlockIsEmpty = _map.GetBlockData(1, 35, 1).IsEmpty; 
        _map.RemoveBlock(new Vector3i(1, 35, 1));
        var blockData = _map.GetBlockData(1, 35, 1);
        Assert.IsTrue(blockData.IsEmpty && !originalBlockIsEmpty);
    }

    [Test]
    public void AddWaterBlock()
    {
        // Precondition: (2, 55, 2) is air. Placing water there is then expected to give the block
        // a non-null Translucent.
        Assert.IsTrue(_map.GetBlockData(2, 55, 2).IsEmpty);
        _map.SetBlockAndRecompute(new BlockData((byte)BlockType.Water), new Vector3i(2, 55, 2));
        Assert.IsNotNull(_map.GetBlock(2, 55, 2).Translucent);
    }

    [Test]
    public void BreakBedrockBlock()
    {       
        // Removing bedrock is expected to leave the cell filled.
        _map.RemoveBlock(new Vector3i(0, 0, 0));        
        Assert.IsTrue(!_map.GetBlockData(0, 0, 0).IsEmpty);        
    }

    [Test]
    public void SunlightOfAirBlock()
    {        
        // An open-air cell at y = 64 is expected to have full sky light, 15.
        Assert.IsTrue(_map.GetBlockData(5, 64, 3).SkyLight == 15, "Incorrect Skylight computation");        
    }
    
    [Test]
    public void LightOfBlockCoveredWithOneBlock()
    {        
        // (3, 51, 4) sits directly above the checked cell (3, 50, 4). The test expects that cell's
        // sky light to drop one level, from 15 to 14.
        _map.SetBlockAndRecompute(new BlockData(3), new Vector3i(3, 50, 3));
        _map.SetBlockAndRecompute(new BlockData(3), new Vector3i(3, 51, 3));
        _map.SetBlockAndRecompute(new BlockData(3), new Vector3i(3, 51, 4));

        Assert.IsTrue(_map.GetBlockData(3, 50, 4).SkyLight == 14, "Incorrect Skylight computation");
        Assert.IsTrue(_map.GetBlockData(3, 50, 4).BlockLight == 1, "Incorrect Blocklight computation");
    }
    
    [Test]
    public void LightOfTorchDistribution()
    {
        // Builds a roof of block 3 at y = 51 over x 5..9, z 0..8, plus walls at y = 50 on its
        // border. This encloses the interior cells x 6..8, z 1..7.
        for (var x = 5; x < 10; x++)
        {
            for (var z = 0; z < 9; z++)
            {
                _map.SetBlockAndRecompute(new BlockData(3), new Vector3i(x, 51, z));

                //Two layers of blocks - to allow the torch to spread around the corners
                if ((x == 5) || (x == 9) || (z == 0) || (z == 8))
                    _map.SetBlockAndRecompute(new BlockData(3), new Vector3i(x, 50, z));
            }
        }

        // The torch goes inside the enclosure near its z = 8 wall.
        _map.SetBlockAndRecompute(new BlockData(Block.Torch), new Vector3i(7, 50, 7));
        
        // (7, 50, 1) is 6 steps from the torch and (6, 50, 1) is 1 + 6 = 7 steps, so the expected
        // block light falls by one per extra step, from 8 to 7. Sky light inside the enclosure is
        // expected to be 1.
        Assert.IsTrue(_map.GetBlockData(7, 50, 1).SkyLight == 1, "Incorrect Light of torch distribution");
        Assert.IsTrue(_map.GetBlockData(7, 50, 1).BlockLight == 8, "Incorrect Light of torch distribution");
        Assert.IsTrue(_map.GetBlockData(6, 50, 1).SkyLight == 1, "Incorrect Light of torch distribution");
        Assert.IsTrue(_map.GetBlockData(6, 50, 1).BlockLight == 7, "Incorrect Light of torch distribution");        
    }

    /// <summary>
    /// Carves a pit in the plane z = 6 with a diamond profile, a narrow neck at y = 43 and 42, and
    /// a tunnel at y = 41 running from x = -4 to 10.
    /// </summary>
    private void PrepareAreaForComplexLightTest()
    {
        if (_preparedForComplexLightTest)
            return;

        for (var y = 48; y >= 44; y--)
        {
            // depth = |y - 46|. At y = 46 it is 0, so x runs 0..6; at y = 48 or 44 it is 2, so x
            // runs 2..4.
            var depth = Mathf.Abs((y - 43) - 3);

            for (var x = depth; x <= 6 - depth; x++)
            {
                _map.RemoveBlock(new Vector3i(x, y, 6));
            }
        }

        //Bottom of the pit
        _map.RemoveBlock(new Vector3i(3, 43, 6));

        //Deepest deep place, narrow place below 42 level
        _map.RemoveBlock(new Vector3i(2, 42, 6));
        _map.RemoveBlock(new Vector3i(3, 42, 6));
        _map.RemoveBlock(new Vector3i(4, 42, 6));

        // x goes from -7 to 7, so the tunnel covers 3 + x = -4 through 10.
        for (var x = -7; x <= 7; x++)
        {
            _map.RemoveBlock(new Vector3i(3 + x, 41, 6));
        }
        
        _preparedForComplexLightTest = true;
    }

    [Test]
    public void ComplexLightDistributionTest()
    {
        PrepareAreaForComplexLightTest();

        // Opens (3, 49, 6), directly above the carved top row at y = 48. This lets sky light fall
        // into the pit.
        _map.RemoveBlock(new Vector3i(3, 49, 6));

        // Cells farther from the opening are expected to have less sky light: 12 and 13 in the
        // diamond, and 8 and 9 at the tunnel ends.
        Assert.IsTrue(_map.GetBlockData(0, 46, 6).SkyLight == 12, "Incorrect Skylight computation");
        Assert.IsTrue(_map.GetBlockData(5, 45, 6).SkyLight == 13, "Incorrect Skylight computation");
        Assert.IsTrue(_map.GetBlockData(-4, 41, 6).SkyLight == 8, "Incorrect Skylight computation");
        Assert.IsTrue(_map.GetBlockData(9, 41, 6).SkyLight == 9, "Incorrect Skylight computation");
    }

    [Test]
    public void ComplexDarknessDistributionTest()
    {
        PrepareAreaForComplexLightTest();

        // The cap is placed only when the cell is empty, so the test works whether or not the
        // opening test ran earlier on this map.
        if (_map.GetBlockData(3, 49, 6).IsEmpty)
            _map.SetBlockAndRecompute(new BlockData(2), new Vector3i(3, 49, 6));

        Assert.IsTrue(_map.GetBlockData(0, 46, 6).SkyLight == 1, "Incorrect Skylight darkness computation");
        Assert.IsTrue(_map.GetBlockData(5, 45, 6).SkyLight == 1, "Incorrect Skylight darkness computation");
        Assert.IsTrue(_map.GetBlockData(3, 43, 6).SkyLight == 1, "Incorrect Skylight darkness computation");
        Assert.IsTrue(_map.GetBlockData(-4, 41, 6).SkyLight == 1, "Incorrect Skylight darkness computation");
        Assert.IsTrue(_map.GetBlockData(9, 41, 6).SkyLight == 1, "Incorrect Skylight darkness computation");
    }

    #endregion

    #region Clean Up

    [TearDown]
    public void CleanUp()
    {
        Logger.Log("Flat Map Cleanup");

        // The container is found by name and destroyed immediately, so the next SetUp does not
        // find it.
        var colliders = GameObject.Find("CollidersContainer");
        
        if (colliders != null)
            Object.DestroyImmediate(colliders);

        _scriptInstantiator.CleanUp();
    }

    #endregion
}
