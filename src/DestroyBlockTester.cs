/*
 * Checks that multi-cell and supported blocks disappear together with what holds them up. Each
 * test clears the cells around (10, 69, 10), builds a bed, door, grass or snow on a base of block
 * id 2, digs one cell through Game.DigBlock, and asserts which cells are then empty. SetUp wires a
 * single-player scene from script instances, a flat map generator and mocks, assigning each
 * object's fields before CallAwake runs on it. Helpers place blocks by casting world-space rays
 * with x negated and calling Map.UseItem with the current inventory slot. TearDown destroys the
 * collider container and the instantiated scripts.
 */
using Assets.Scripts.Tools.FileProcessing;
using NUnit.Framework;
using Rhino.Mocks;
using UnityEngine;
using FBRLogger;
using TimeController = Assets.Scripts.Events.Base.TimeController;

[TestFixture]
public class DestroyBlockTester : BaseTest
{
	/// <summary>
	/// Static, so it is shared by every fixture instance; SetUp reassigns it before each test.
	/// </summary>
	private static MapOptimizer _mapOptimizer;
	/// <summary>
	/// Real player whose inventory the helpers fill; _game.Player is a separate mock.
	/// </summary>
	private Player              _player;
	private ItemSet             _itemSet;
	private Map                 _map;
	private bool                _preparedForComplexLightTest = false;
	private EntityList          _entityList;
	/// <summary>
	/// Creates every script instance in SetUp, and TearDown calls its CleanUp to release them.
	/// </summary>
	private ScriptInstantiator  _scriptInstantiator;
	private Game                _game;

    [SetUp]
    public void DestroyBlockTesterSetup()
    {
			// The save target is handed to FileProcessor further down, after the chunk-related
			// scripts exist.
			SavedGame saver      = new SavedGame(string.Format(Constants.SavePathMap, OptionsStorage.PersistentDataPath, "test1"), "test");
			// These global flags are assigned before any script below is created.
			Globals.IsMultiplayerMode = false;
		    Globals.GameType          = GameType.Survival;
        _scriptInstantiator = new ScriptInstantiator();
        
		Audio audio                = _scriptInstantiator.InstantiateScript<Audio>(false);
        SoundSource soundSource    = _scriptInstantiator.InstantiateScript<SoundSource>(true);
        
        // SoundSource is awakened before it becomes Audio's prefab, and Audio is awakened only
        // after the prefab is assigned.
        CallAwake(soundSource);
        audio.SoundSourcePrefab    = soundSource;
        CallAwake(audio);
        
		_scriptInstantiator.InstantiateScript<AudioContainer>(true);
		// ScriptHost is created only when no instance exists yet, so a leftover instance is
		// reused.
		if (ScriptHost.Instance==null) {
			_scriptInstantiator.InstantiateScript<ScriptHost>(true);
		}
        HUD         hud               = _scriptInstantiator.InstantiateScript<HUD>(false);
        hud.gameObject.AddComponent<UIRoot>();
        hud.gameObject.name           = "UI";
        _itemSet                      = _scriptInstantiator.InstantiateScript<ItemSet>(false);
        // All four atlases are assigned before CallAwake, so they are already set when the item
        // set's Awake runs.
        _itemSet.AtlasOpaque          = new Atlas();
        _itemSet.AtlasTranslucent     = new Atlas();
        _itemSet.AtlasTransparent     = new Atlas();
        _itemSet.AtlasItem            = new Atlas();
        CallAwake(_itemSet);

        _entityList                   = _scriptInstantiator.InstantiateScript<EntityList>(false);
        // MobPrefabs is likewise set before the entity list's Awake.
        _entityList.MobPrefabs        = new EntityList.MobPrefabsContainer();
        CallAwake(_entityList);

        
        _map                          = _scriptInstantiator.InstantiateScript<Map>(true);
        // Map receives the item set right after creation and before the player is built against
        // it.
        _map.ItemSet                  = _itemSet;
        TimeController timeController = _scriptInstantiator.InstantiateScript<TimeController>(false);
        CallAwake(timeController);
        _scriptInstantiator.InstantiateScript<ThreadProcessor>(true);

        // The player is created for _map, awakened, and then given an inventory with all three
        // arguments null; the helpers later write into Inventory[0].
        _player                       = InstantiatePlayer(_scriptInstantiator, _map);
        CallAwake(_player);
        _player.InitInventory(null, null, null);
		
		// FileProcessor is set up in two steps: first with the save alone, then through Instance
		// with the save, chunk processor and level, and SetSavedChunks attaches the awakened
		// SavedChunks.
		FileProcessor.Init(saver);
		SavedChunks                 _savedChunks    = _scriptInstantiator.InstantiateScript<SavedChunks>(true);
		CallAwake(_savedChunks);
		ChunkProcessor              _chunkProcessor = _scriptInstantiator.InstantiateScript<ChunkProcessor>(true);
           _chunkProcessor.Init(new VersionPlatform("1.3", "iOS"));
		Level                       _level          = _scriptInstantiator.InstantiateScript<Level>(true);
		Assets.Scripts.Tools.FileProcessing.FileProcessor.Instance.Init(saver, _chunkProcessor, _level);
		Assets.Scripts.Tools.FileProcessing.FileProcessor.Instance.SetSavedChunks(_savedChunks);
        
		_game                         = _scriptInstantiator.InstantiateScript<Game>(false);
		_mapOptimizer                 = _scriptInstantiator.InstantiateScript<MapOptimizer>(true);
        // The optimizer is awakened here, but its Init must wait until the chunk provider below
        // exists.
        CallAwake(_mapOptimizer);

        _game.MapOptimizer            = _mapOptimizer;

		// Decorate is stubbed with IgnoreArguments, so a call with any arguments matches the stub.
		var mobGenerator              = MockRepository.GenerateMock<MobGenerator>();
		mobGenerator.Stub(x => x.Decorate(null, null, CreatureType.Creature)).IgnoreArguments();
        // Flat map generator; the same value 555 is passed again to MapOptimizer.Init.
        var mapGenerator              = new MapGenerator(MapGenerator.GeneratorType.Flat, 555, true, mobGenerator);
        

		var playerInput               = _scriptInstantiator.InstantiateScript<PlayerInput>(true);
        // A mock Player, not _player, becomes _game.Player. SetStrafingAndForward is stubbed to
        // accept any arguments.
        var player                    = MockRepository.GenerateMock<Player>();
		CallAwake(player);
        player.InitInventory(null, null, null);
		player.Stub(x => x.SetStrafingAndForward(0f, 0f)).IgnoreArguments();


		// Chunks come from the flat generator together with FileProcessor.Instance, which was
		// initialised above.
		ChunkProviderBase           chunkProvider = new SinglePlayerChunkProvider(mapGenerator, FileProcessor.Instance);

        // Init follows the provider it needs; the start position is (0, 36, 0) and the bounds are
        // Bounds2i.Infinite.
        _game.MapOptimizer.Init(chunkProvider, 555, new Vector3(0, 36, 0), Bounds2i.Infinite);

        // Every DigBlock call in the tests goes through this _game, so its player, input and map
        // must be set here.
        _game.Player   = player;
        _game.UserInput = playerInput;
        _game.Map = _map;

        var blockCrushParticles       = MockRepository.GenerateMock<BlockCrushParticles>();
        CallAwake(blockCrushParticles);

		// ShowCrushParticles is stubbed with IgnoreArguments, so any call matches.
		blockCrushParticles.Stub(x => x.ShowCrushParticles(Vector3i.Up, (Item)null, 0)).IgnoreArguments();
    }


	/// <summary>
	/// Resets the player's rotation, then visits the 5 x 8 x 5 = 200 cells with x 8..12, y 67..74
	/// and z 8..12 around (10, 69, 10). Each cell that holds a block is dug through the game; null
	/// cells are skipped, so DigBlock only ever gets a block.
	/// </summary>
	private void PrepareAreaForTestingMakeEmpty()
    {
        _player.Rotation = Quaternion.Euler( 0f, 0f, 0f );

        int[] xOrder = new[] { -2, -1, 0, 1, 2 }; 
        // The y range reaches two levels below the base at y 69 and five above, past y 73 where
        // the door helpers start their rays.
        int[] yOrder = new[] { -2, -1, 0, 1, 2, 3, 4, 5 }; 
        int[] zOrder = new[] { -2, -1, 0, 1, 2 }; 

        Vector3i flatCoords = new Vector3i(10, 69, 10 );

        foreach (int i in xOrder)
        {
            foreach (int j in yOrder)
            {
                foreach (int q in zOrder)
                {
                    Vector3i cell = new Vector3i(flatCoords.x + i, flatCoords.y + j, flatCoords.z + q);
                    var block = _map.GetBlock(cell);
                    if (block != null)
                    {
                        _game.DigBlock(_map,
                            block, cell);
                    }
                }
            }
        }        
    }

	/// <summary>
	/// Lays block id 2 at (10, 69, 10) and (10, 69, 11), then uses a bed from a downward ray over
	/// the first one. The bed tests expect its two cells at (10, 70, 10) and (10, 70, 11), one over
	/// each base block.
	/// </summary>
	private void PrepareAreaForTestingBuildBed()
    {
        Vector3i flatCoords = new Vector3i(10, 69, 10 );
        _map.SetBlockAndRecompute(new BlockData((byte)2), flatCoords, true);
        _map.SetBlockAndRecompute(new BlockData((byte)2), new Vector3i(flatCoords.x, flatCoords.y, flatCoords.z + 1), true);

        Vector3 startVector = new Vector3(-flatCoords.x, flatCoords.y + 3, flatCoords.z);
        Vector3 buildVector = new Vector3(-flatCoords.x, flatCoords.y + 2, flatCoords.z);
        Ray ray = new Ray(startVector, buildVector - startVector);

        _player.Inventory[0] = new ItemStack(Block.Bed, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
    }

	/// <summary>
	/// Puts block id 2 at (10, 69, 10) and uses grass from a downward ray over it; the grass test
	/// expects the result at (10, 70, 10).
	/// </summary>
	private void PrepareAreaForTestingBuildGrass()
    {
        Vector3i flatCoords = new Vector3i(10, 69, 10 );
        _map.SetBlockAndRecompute(new BlockData((byte)2), flatCoords, true);

        Vector3 startVector = new Vector3(-flatCoords.x, flatCoords.y + 3, flatCoords.z);
        Vector3 buildVector = new Vector3(-flatCoords.x, flatCoords.y + 2, flatCoords.z);
        Ray ray = new Ray(startVector, buildVector - startVector);

        _player.Inventory[0] = new ItemStack(Block.Grass, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
    }

	/// <summary>
	/// Base block id 2 at (10, 69, 10), then a single door used from a ray starting at y 73 and
	/// pointing down. The door tests expect its cells at y 70 and y 71.
	/// </summary>
	private void PrepareAreaForTestingBuildWoodenDoor()
    {
        Vector3i flatCoords = new Vector3i(10, 69, 10 );
        _map.SetBlockAndRecompute(new BlockData((byte)2), flatCoords, true);

        Vector3 startVector = new Vector3(-flatCoords.x, flatCoords.y + 4, flatCoords.z);
        Vector3 buildVector = new Vector3(-flatCoords.x, flatCoords.y + 3, flatCoords.z);
        Ray ray = new Ray(startVector, buildVector - startVector);

        _player.Inventory[0] = new ItemStack(Block.WoodenDoor, 1);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
    }

	/// <summary>
	/// Same steps as the wooden-door helper, with a stack of one item id 124.
	/// </summary>
	private void PrepareAreaForTestingBuildIronDoor()
    {
        Vector3i flatCoords = new Vector3i(10, 69, 10 );
        _map.SetBlockAndRecompute(new BlockData((byte)2), flatCoords, true);

        Vector3 startVector = new Vector3(-flatCoords.x, flatCoords.y + 4, flatCoords.z);
        Vector3 buildVector = new Vector3(-flatCoords.x, flatCoords.y + 3, flatCoords.z);
        Ray ray = new Ray(startVector, buildVector - startVector);

        _player.Inventory[0] = new ItemStack((byte)124, 1);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
    }

	/// <summary>
	/// The ray is only a value, so building it before the base block is placed does not change what
	/// UseItem hits; UseItem runs after the base exists.
	/// </summary>
	private void PrepareAreaForTestingBuildSnow()
    {
        Vector3i flatCoords = new Vector3i(10, 69, 10 );
        Vector3 startVector = new Vector3(-flatCoords.x, flatCoords.y + 3, flatCoords.z);
        Vector3 buildVector = new Vector3(-flatCoords.x, flatCoords.y + 2, flatCoords.z);
        Ray ray = new Ray(startVector, buildVector - startVector);

        _map.SetBlockAndRecompute(new BlockData((byte)2), flatCoords, true);

        _player.Inventory[0] = new ItemStack(Block.Snow, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
    }

	/// <summary>
	/// Digs the lower door cell (10, 70, 10) and expects the upper cell (10, 71, 10) to be emptied
	/// along with it.
	/// </summary>
	[Test]
    public void CheckIronDoorVanishingAfterFirstBlockWasDestroyed()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildIronDoor();
        Vector3i flatCoords = new Vector3i(10, 69, 10 );
        Vector3i checkUp = new Vector3i(flatCoords.x, flatCoords.y + 1, flatCoords.z);
        Block block = _map.GetBlock(checkUp);
        _game.DigBlock(_map, block, checkUp);
        Assert.IsTrue(_map.GetBlock(checkUp) == null);
        checkUp = new Vector3i(flatCoords.x, flatCoords.y + 2, flatCoords.z);
        Assert.IsTrue(_map.GetBlock(checkUp) == null);
    }

	/// <summary>
	/// Reverse of the previous test: digging the upper cell must also clear the lower one.
	/// </summary>
	[Test]
    public void CheckIronDoorVanishingAfterSecondBlockWasDestroyed()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildIronDoor();
        Vector3i flatCoords = new Vector3i(10, 69, 10 );
        Vector3i checkUp = new Vector3i(flatCoords.x, flatCoords.y + 2, flatCoords.z);
        Block block = _map.GetBlock(checkUp);
        _game.DigBlock(_map, block, checkUp);
        Assert.IsTrue(_map.GetBlock(checkUp) == null);
        checkUp = new Vector3i(flatCoords.x, flatCoords.y + 1, flatCoords.z);
        Assert.IsTrue(_map.GetBlock(checkUp) == null);
    }

	/// <summary>
	/// Same two-cell check as the iron door, with the wooden-door helper.
	/// </summary>
	[Test]
    public void CheckWoodenDoorVanishingAfterFirstBlockWasDestroyed()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildWoodenDoor();
        Vector3i flatCoords = new Vector3i(10, 69, 10 );
        Vector3i checkUp = new Vector3i(flatCoords.x, flatCoords.y + 1, flatCoords.z);
        Block block = _map.GetBlock(checkUp);
        _game.DigBlock(_map, block, checkUp);
        Assert.IsTrue(_map.GetBlock(checkUp) == null);
        checkUp = new Vector3i(flatCoords.x, flatCoords.y + 2, flatCoords.z);
        Assert.IsTrue(_map.GetBlock(checkUp) == null);
    }

	[Test]
    public void CheckWoodenDoorVanishingAfterSecondBlockWasDestroyed()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildWoodenDoor();
        Vector3i flatCoords = new Vector3i(10, 69, 10 );
        Vector3i checkUp = new Vector3i(flatCoords.x, flatCoords.y + 2, flatCoords.z);
        Block block = _map.GetBlock(checkUp);
        _game.DigBlock(_map, block, checkUp);
        Assert.IsTrue(_map.GetBlock(checkUp) == null);
        checkUp = new Vector3i(flatCoords.x, flatCoords.y + 1, flatCoords.z);
        Assert.IsTrue(_map.GetBlock(checkUp) == null);
    }

	/// <summary>
	/// Digs the bed half at z = 10 and expects the half at z = 11 to be gone as well.
	/// </summary>
	[Test]
    public void CheckBedVanishingAfterFirstBlockWasDestroyed()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildBed();
        Vector3i flatCoords = new Vector3i(10, 69, 10 );
        Vector3i checkUp = new Vector3i(flatCoords.x, flatCoords.y + 1, flatCoords.z);
        Block block = _map.GetBlock(checkUp);
        _game.DigBlock(_map, block, checkUp);
        Assert.IsTrue(_map.GetBlock(checkUp) == null);
        checkUp = new Vector3i(flatCoords.x, flatCoords.y + 1, flatCoords.z + 1);
        Assert.IsTrue(_map.GetBlock(checkUp) == null);
    }

	/// <summary>
	/// Digs the half at z = 11 first, so the removal is checked in the other direction.
	/// </summary>
	[Test]
    public void CheckBedVanishingAfterSecondBlockWasDestroyed()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildBed();
        Vector3i flatCoords = new Vector3i(10, 69, 10 );
        Vector3i checkUp = new Vector3i(flatCoords.x, flatCoords.y + 1, flatCoords.z + 1);
        Block block = _map.GetBlock(checkUp);
        _game.DigBlock(_map, block, checkUp);
        Assert.IsTrue(_map.GetBlock(checkUp) == null);
        checkUp = new Vector3i(flatCoords.x, flatCoords.y + 1, flatCoords.z);
        Assert.IsTrue(_map.GetBlock(checkUp) == null);
    }

	/// <summary>
	/// The first assertion confirms that the helper really put grass at (10, 70, 10). The final
	/// null check therefore comes from digging the base at y 69 and not from a failed build.
	/// </summary>
	[Test]
    public void CheckGrassVanishingAfterBelowBlockWasDestroyed()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildGrass();
        Vector3i flatCoords = new Vector3i(10, 69, 10 );
        Vector3i checkUp = new Vector3i(flatCoords.x, flatCoords.y + 1, flatCoords.z);
        Assert.AreEqual(_map.GetBlock(checkUp).Id, Block.Grass);
        Vector3i coordsDown = new Vector3i(flatCoords.x, flatCoords.y, flatCoords.z);
        Block block = _map.GetBlock(coordsDown);
        _game.DigBlock(_map, block, coordsDown);
        Assert.IsTrue(_map.GetBlock(checkUp) == null);
    }

	/// <summary>
	/// Same support check as the grass test: snow must be present first and gone after its base is
	/// dug.
	/// </summary>
	[Test]
    public void CheckSnowVanishingAfterBelowBlockWasDestroyed()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildSnow();
        Vector3i flatCoords = new Vector3i(10, 69, 10 );
        Vector3i checkUp = new Vector3i(flatCoords.x, flatCoords.y + 1, flatCoords.z);
        Assert.AreEqual(_map.GetBlock(checkUp).Id, Block.Snow);
        Vector3i coordsDown = new Vector3i(flatCoords.x, flatCoords.y, flatCoords.z);
        Block block = _map.GetBlock(coordsDown);
        _game.DigBlock(_map, block, coordsDown);
        Assert.IsTrue(_map.GetBlock(checkUp) == null);
    }

	/// <summary>
	/// Runs after every test: logs, destroys the collider container at once if one exists, then
	/// releases the scripts SetUp instantiated.
	/// </summary>
	[TearDown]
    public void CleanUp()
    {
        Logger.Log("Flat Map Cleanup");
        GameObject goContainer = GameObject.Find("CollidersContainer");
        if (goContainer != null)
        {
            Object.DestroyImmediate(goContainer);
        }
		_scriptInstantiator.CleanUp();
    }
}
