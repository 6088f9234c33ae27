/*
 * Runs an ordered set of NUnit tests that place, use, toggle and dig blocks on a Map in a Unity
 * scene, checking which cells hold a block afterwards. Before each test, SetUp creates and wires
 * real components through a ScriptInstantiator: audio, UI, particles, item set, entity list, map,
 * player and file processing. It then starts a MapOptimizer on a flat generator, with mocks
 * standing in for the mob generator, input and the Game's player. Several tests read blocks,
 * metadata or the current item left by a test with a lower Order value and do not set them up
 * again, so the Order values must be kept. TearDown destroys the particle objects and scene
 * containers, then calls the instantiator's CleanUp.
 */
using System.Linq;
using Assets.Scripts.Blocks;
using Assets.Scripts.Chunks;
using Assets.Scripts.CraftRecipes;
using Assets.Scripts.Inventory;
using Assets.Scripts.Models.Creatures;
using Assets.Scripts.Tools.FileProcessing;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Managers;
using Assets.Scripts.UI.Menu;
using Assets.Scripts.UI.Menu.MenuFrame;
using Assets.Scripts.UI.Tutorial;
using Assets.Scripts.Utils;
using NUnit.Framework;
using Rhino.Mocks;
using Rhino.Mocks.Constraints;
using Rhino.Mocks.Interfaces;
using UnityEngine;
using Assets.Scripts.Events.Base;
using FBRLogger;
using With = Rhino.Mocks.Constraints.With;

/// <summary>
/// Each test uses the fields below: SetUp assigns them, the tests read them, and TearDown releases
/// them.
/// </summary>
[TestFixture]
public class BlocksTester: BaseTest
{
	/// <summary>
	/// Static, so it is held at type level and is overwritten on every SetUp run; it is the same
	/// object later reached through _game.MapOptimizer.
	/// </summary>
	private static MapOptimizer _mapOptimizer;
	ItemSet _itemSet;

	Map _map;
	private Player _player;
	bool _preparedForComplexLightTest;
	/// <summary>
	/// Creates each component in SetUp; TearDown calls its CleanUp after every test.
	/// </summary>
	private ScriptInstantiator _scriptInstantiator;
	private Game _game;
	private EntityList _entityList;
	/// <summary>
	/// Kept as a field so TearDown can destroy the two particle types created for it.
	/// </summary>
	private ParticleGenerator _parGen;

	// setting things up
	[SetUp]
	public void BlocksTesterSetup()
	{
		// Save path is built from Constants.SavePathMap, filled with the persistent data path and
		// the name "test1"; the same object later goes to FileBase.Init and
		// FileProcessor.Instance.Init.
		var savedGame = new SavedGame(
			string.Format(Constants.SavePathMap, OptionsStorage.PersistentDataPath, "test1"), "test");

		// Global mode flags are set before any component below is instantiated or awakened.
		Globals.IsMultiplayerMode = false;
		Globals.GameType = GameType.Survival;

		_scriptInstantiator = new ScriptInstantiator();
		// ScriptHost is created only when no instance exists yet, so repeated SetUp runs reuse the
		// first one.
		if (ScriptHost.Instance == null)
		{
			_scriptInstantiator.InstantiateScript<ScriptHost>(true);
		}
		
		Audio audio = _scriptInstantiator.InstantiateScript<Audio>(false);
		// The sound source prefab is awakened and assigned before Audio's own Awake runs, so Audio
		// already has a prefab when it wakes.
		SoundSource soundSourcePrefab = _scriptInstantiator.InstantiateScript<SoundSource>(true);
		CallAwake(soundSourcePrefab);
		audio.SoundSourcePrefab = soundSourcePrefab;
		CallAwake(audio);

		_scriptInstantiator.InstantiateScript<AudioContainer>(true);

		UIRoot uiRoot = _scriptInstantiator.InstantiateScript<UIRoot>(true);
		uiRoot.name = "UI";
		HUD hud = _scriptInstantiator.InstantiateScript<HUD>(false);
		hud.gameObject.AddComponent<UIRoot>();
		hud.name = "UI";

		// Both particle types are set before Awake; TearDown destroys these same two objects.
		_parGen = _scriptInstantiator.InstantiateScript<ParticleGenerator>(false);
		_parGen.TorchParticle = new ParticleType();
		_parGen.FurnaceParticle = new ParticleType();
		
		
		CallAwake(_parGen);

		MockRepository.GenerateMock<ParticleGenerator>();

		// All four atlases are assigned before CallAwake, so the item set has them when it wakes.
		_itemSet = _scriptInstantiator.InstantiateScript<ItemSet>(false);
		_itemSet.AtlasOpaque = new Atlas();
		_itemSet.AtlasTranslucent = new Atlas();
		_itemSet.AtlasTransparent = new Atlas();
		_itemSet.AtlasItem = new Atlas();
		CallAwake(_itemSet);

		_entityList = _scriptInstantiator.InstantiateScript<EntityList>(false);
		// An empty prefab container is given before Awake.
		_entityList.MobPrefabs = new EntityList.MobPrefabsContainer();
		CallAwake(_entityList);

		// The map is wired to the item set created just above.
		_map = _scriptInstantiator.InstantiateScript<Map>(true);
		_map.ItemSet = _itemSet;

		TimeController timeController = _scriptInstantiator.InstantiateScript<TimeController>(false);
		CallAwake(timeController);

		_scriptInstantiator.InstantiateScript<ThreadProcessor>(true);

		// The real player is built against the map, awakened, and given an inventory; the tests
		// write its slots and CurrentItem.
		_player = InstantiatePlayer(_scriptInstantiator, _map);
		CallAwake(_player);
		_player.InitInventory();
				
		// FileBase is initialised with the save before SavedChunks is created and awakened.
		FileBase.Init(savedGame);

		SavedChunks savedChunks = _scriptInstantiator.InstantiateScript<SavedChunks>(true);
		CallAwake(savedChunks);

		// The chunk processor is initialised with a version and platform, then handed with the
		// level to FileProcessor.Instance along with the save.
		ChunkProcessor processor = _scriptInstantiator.InstantiateScript<ChunkProcessor>(true);
		processor.Init(new VersionPlatform("1.3", "iOS"));
		Level level = _scriptInstantiator.InstantiateScript<Level>(true);
		FileProcessor.Instance.Init(savedGame, processor, level);

		// Saved chunks are attached to the file processor after its Init.
		FileProcessor.Instance.SetSavedChunks(savedChunks);

		_game = _scriptInstantiator.InstantiateScript<Game>(false);

		// The optimizer is awakened before being given to the game and initialised below.
		_mapOptimizer = _scriptInstantiator.InstantiateScript<MapOptimizer>(true);
		CallAwake(_mapOptimizer);

		_game.MapOptimizer = _mapOptimizer;

		#region Init Map Optimizer for drop item from blocks.

		// Decorate is stubbed with IgnoreArguments, so any call on the mock is accepted whatever
		// its arguments.
		var mobGeneratorMock = MockRepository.GenerateMock<MobGenerator>();
		mobGeneratorMock.Stub(x => x.Decorate(null, null, CreatureType.Creature))
			.IgnoreArguments();

		// Flat generator with seed 555, the same seed passed to MapOptimizer.Init below.
		var mapGenerator = new MapGenerator(MapGenerator.GeneratorType.Flat,
			555, true, mobGeneratorMock);

		// Enabled may be read any number of times.
		var inputMock = MockRepository.GenerateMock<PlayerInput>();
		inputMock.Stub(x => x.Enabled).Repeat.Any();

		// The Game gets this mock player, set up like the real one (awake, inventory);
		// SetStrafingAndForward is stubbed for any arguments. The tests still place items through
		// _player.
		var playerMock = MockRepository.GenerateMock<Player>();
		CallAwake(playerMock);
		playerMock.InitInventory();
		playerMock.Stub(x => x.SetStrafingAndForward(0, 0))
			.IgnoreArguments();

		// Chunks come from the flat generator together with FileProcessor.Instance.
		var chunkProvider = new SinglePlayerChunkProvider(mapGenerator, FileProcessor.Instance);

		// Optimizer starts with seed 555, start position (0,36,0) and infinite bounds.
		_game.MapOptimizer.Init(chunkProvider, 555, new Vector3(0, 36, 0), Bounds2i.Infinite);
		// The handler only logs; no test waits on this event.
		_game.MapOptimizer.InitialBuildCompleted += MapOptimizerInitialBuildCompleted;

		// DigBlock in the tests is called on _game, which now holds the mocks and the real map.
		_game.Player = playerMock;
		_game.UserInput = inputMock;
		_game.Map = _map;
		
		#endregion
	}

	// These test will check that after setting the Dirt block we'll have a Dirt
	// the same with the other blocks
	void MapOptimizerInitialBuildCompleted()
	{
		Logger.Log("!!!!!! MapOptimizerInitialBuildCompleted");
		// Logs the name of the block at (0,30,0), six cells below the y 36 start position.
		Logger.Log(_map.GetBlockData(0, 30, 0).Block.Name);
	}

	/// <summary>
	/// Test for set Dirt block
	/// </summary>
	[Test]
	[Order(1)]
	public void CheckPossibilitySetDirtBlock()
	{
		// BlockData(2) is the id that ReplaceableBlockTester later checks as BlockType.Dirt; this
		// dirt at (0,55,0) is the anchor for every torch test.
		Assert.IsTrue(_map.GetBlockData(0, 55, 0).Block == null);
		_map.SetBlockAndRecompute(new BlockData(2), new Vector3i(0, 55, 0));
        Assert.IsNotNull(_map.GetBlockData(0, 55, 0).Block);
    }

	///<summary>
	///Test for check possibility build block in left, right, front, bottom, and top sides.
	///</summary>
	[Test]
	[Order(2)]
	public void CheckPossibilityBuildTorchBlockOnBackSide()
	{
		// The ray runs from (0,55,5) toward the anchor, direction (0,0,-5), and the torch is
		// expected on the adjacent cell (0,55,1).
		var position = new Vector3(0, 55, 5);
		var normal = new Vector3(0, 55, 0);
		var ray = new Ray(position, normal - position);

		// 64 torches go in slot 0 and become the current item; the torch tests that follow reuse
		// CurrentItem without setting it.
		var itemstack = new ItemStack(Block.Torch, 64);

		_player.Inventory[0] = itemstack;
		_player.Inventory.CurrentItem = _player.Inventory[0];

		Assert.IsTrue(_map.GetBlock(0, 55, 1) == null);
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsNotNull(_map.GetBlock(0, 55, 1));
	}
	
	[Test]
	[Order(3)]
	public void CheckPossibilityBuildTorchBlockOnLeftSide()
	{
		// Ray from x 5 toward the anchor, direction (-5,0,0); the torch is expected at (-1,55,0).
		var position = new Vector3(5, 55, 0);
		var normal = new Vector3(0, 55, 0);
		var ray = new Ray(position, normal - position);
		
		Assert.IsTrue(_map.GetBlock(-1, 55, 0) == null);
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsNotNull(_map.GetBlock(-1, 55, 0));
	}

	[Test]
	[Order(4)]
	public void CheckPossibilityBuildTorchBlockOnRightSide()
	{
		// Ray from x -5, direction (5,0,0); the torch is expected at (1,55,0).
		var position = new Vector3(-5, 55, 0);
		var normal = new Vector3(0, 55, 0);
		var ray = new Ray(position, normal - position);
		
		Assert.IsTrue(_map.GetBlock(1, 55, 0) == null);
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsNotNull(_map.GetBlock(1, 55, 0));
	}

	[Test]
	[Order(5)]
	public void CheckPossibilityBuildTorchBlockOnFrontSide()
	{
		// Ray from z -5, direction (0,0,5); the torch is expected at (0,55,-1).
		var position = new Vector3(0, 55, -5);
		var normal = new Vector3(0, 55, 0);
		var ray = new Ray(position, normal - position);
		
		Assert.IsTrue(_map.GetBlock(0, 55, -1) == null);
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsNotNull(_map.GetBlock(0, 55, -1));
	}

	[Test]
	[Order(6)]
	public void CheckPossibilityBuildTorchBlockOnTopSide()
	{
		// Ray straight down from y 61, direction (0,-6,0); the torch is expected on top at
		// (0,56,0).
		var position = new Vector3(0, 61, 0);
		var normal = new Vector3(0, 55, 0);
		var ray = new Ray(position, normal - position);
		
		Assert.IsTrue(_map.GetBlock(0, 56, 0) == null);
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsNotNull(_map.GetBlock(0, 56, 0));
	}

	[Test]
	[Order(7)]
	public void CheckPossibilityBuildTorchBlockOnBottomSideAndDestroyTorches()
	{
		// Ray straight up from y 51; (0,54,0) must stay empty both before and after, so no torch
		// goes under the block.
		var position = new Vector3(0, 51, 0);
		var normal = new Vector3(0, 55, 0);
		var ray = new Ray(position, normal - position);
		
		Assert.IsTrue(_map.GetBlock(0, 54, 0) == null);
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsTrue(_map.GetBlock(0, 54, 0) == null);

		var block = _map.GetBlock(normal);

		// Digging the anchor with DigBlock must clear it and every cell offset from it by
		// Vector3i.Directions, so the torches placed on it go too.
		_game.DigBlock(_map, block, normal, 1);

		foreach(var pos in Vector3i.Directions.Select(dir => normal + dir))
			Assert.IsTrue(_map.GetBlock(pos) == null);

		Assert.IsTrue(_map.GetBlock(normal) == null);
	}

	///<summary>
	///Test for check possibility build ladder in left, right, front, bottom, and top sides.
	///</summary>
	[Test]
	[Order(8)]
	public void CheckPossibilitySetDirtBlockLadderTester()
	{
		// Second anchor at y 75, twenty cells above the first, so ladder placement never meets the
		// torch cells.
		Assert.IsTrue(_map.GetBlockData(0, 75, 0).Block == null);
		_map.SetBlockAndRecompute(new BlockData(2), new Vector3i(0, 75, 0));
        Assert.IsNotNull(_map.GetBlockData(0, 75, 0).Block);
    }
	
	[Test]
	[Order(9)]
	public void CheckPossibilityBuildLadderBlockOnBackSide()
	{
		var position = new Vector3(0, 75, 5);
		var normal = new Vector3(0, 75, 0);
		var ray = new Ray(position, normal - position);

		// 64 of item 76 go in slot 0 and become the current item that the next ladder tests reuse.
		var itemstack = new ItemStack(76, 64);

		_player.Inventory[0] = itemstack;
		_player.Inventory.CurrentItem = _player.Inventory[0];

		Assert.IsTrue(_map.GetBlock(0, 75, 1) == null);
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsNotNull(_map.GetBlock(0, 75, 1));
	}
	
	[Test]
	[Order(10)]
	public void CheckPossibilityBuildLadderBlockOnLeftSide()
	{
		var position = new Vector3(5, 75, 0);
		var normal = new Vector3(0, 75, 0);
		var ray = new Ray(position, normal - position);
		
		Assert.IsTrue(_map.GetBlock(-1, 75, 0) == null);
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsNotNull(_map.GetBlock(-1, 75, 0));
	}

	[Test]
	[Order(11)]
	public void CheckPossibilityBuildLadderBlockOnRightSide()
	{
		var position = new Vector3(-5, 75, 0);
		var normal = new Vector3(0, 75, 0);
		var ray = new Ray(position, normal - position);
		
		Assert.IsTrue(_map.GetBlock(1, 75, 0) == null);
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsNotNull(_map.GetBlock(1, 75, 0));
	}

	[Test]
	[Order(12)]
	public void CheckPossibilityBuildLadderBlockOnFrontSide()
	{
		var position = new Vector3(0, 75, -5);
		var normal = new Vector3(0, 75, 0);
		var ray = new Ray(position, normal - position);
		
		Assert.IsTrue(_map.GetBlock(0, 75, -1) == null);
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsNotNull(_map.GetBlock(0, 75, -1));
	}

	[Test]
	[Order(13)]
	public void CheckPossibilityBuildLadderBlockOnTopSide()
	{
		// Ray straight down from y 95; (0,76,0) must stay empty, so unlike the torch nothing is
		// placed on top.
		var position = new Vector3(0, 95, 0);
		var normal = new Vector3(0, 75, 0);
		var ray = new Ray(position, normal - position);
		
		Assert.IsTrue(_map.GetBlock(0, 76, 0) == null);
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsTrue(_map.GetBlock(0, 76, 0) == null);
	}

	[Test]
	[Order(14)]
	public void CheckPossibilityBuildLadderBlockOnBottomSideAndDestroyLadders()
	{
		// Ray straight up from y 71; (0,74,0) must stay empty after use.
		var position = new Vector3(0, 71, 0);
		var normal = new Vector3(0, 75, 0);
		var ray = new Ray(position, normal - position);
		
		Assert.IsTrue(_map.GetBlock(0, 74, 0) == null);
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsTrue(_map.GetBlock(0, 74, 0) == null);

		var block = _map.GetBlock(normal);

		// Digging the anchor must also clear every cell offset from it by Vector3i.Directions.
		_game.DigBlock(_map, block, normal, 1);

		foreach(var pos in Vector3i.Directions.Select(dir => normal + dir))
			Assert.IsTrue(_map.GetBlock(pos) == null);

		Assert.IsTrue(_map.GetBlock(normal) == null);
	}

	///<summary>
	///Test for check possibility build door top and bottom.
	///</summary>
	[Test]
	[Order(15)]
	public void CheckPossibilitySetDirtBlockDoorTester()
	{
		// Door anchor at y 85; the door placed on top of it is read by
		// CheckCorrectDoorMetadataAndDestroyDoor.
		Assert.IsTrue(_map.GetBlockData(0, 85, 0).Block == null);
		_map.SetBlockAndRecompute(new BlockData(2), new Vector3i(0, 85, 0));
        Assert.IsNotNull(_map.GetBlockData(0, 85, 0).Block);
    }
	
	[Test]
	[Order(16)]
	public void CheckPossibilityBuildDoorBlockOnBackSide()
	{
		var position = new Vector3(0, 85, 5);
		var normal = new Vector3(0, 85, 0);
		var ray = new Ray(position, normal - position);

		// One wooden door; each side test expects both the lower cell and the cell above it to
		// stay empty.
		var itemstack = new ItemStack((int)BlockType.WoodenDoor, 1);

		_player.Inventory[0] = itemstack;
		_player.Inventory.CurrentItem = _player.Inventory[0];

		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsTrue(_map.GetBlock(0, 85, 1) == null);
		Assert.IsTrue(_map.GetBlock(0, 86, 1) == null);
	}
	
	[Test]
	[Order(17)]
	public void CheckPossibilityBuildDoorBlockOnLeftSide()
	{
		var position = new Vector3(5, 85, 0);
		var normal = new Vector3(0, 85, 0);
		var ray = new Ray(position, normal - position);

		var itemstack = new ItemStack((int)BlockType.WoodenDoor, 1);

		_player.Inventory[0] = itemstack;
		_player.Inventory.CurrentItem = _player.Inventory[0];
		
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsTrue(_map.GetBlock(-1, 85, 0) == null);
		Assert.IsTrue(_map.GetBlock(-1, 86, 0) == null);
	}

	[Test]
	[Order(18)]
	public void CheckPossibilityBuildDoorBlockOnRightSide()
	{
		var position = new Vector3(-5, 85, 0);
		var normal = new Vector3(0, 85, 0);
		var ray = new Ray(position, normal - position);

		var itemstack = new ItemStack((int)BlockType.WoodenDoor, 1);

		_player.Inventory[0] = itemstack;
		_player.Inventory.CurrentItem = _player.Inventory[0];
		
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsTrue(_map.GetBlock(1, 85, 0) == null);
		Assert.IsTrue(_map.GetBlock(1, 86, 0) == null);
	}

	[Test]
	[Order(19)]
	public void CheckPossibilityBuildDoorBlockOnFrontSide()
	{
		var position = new Vector3(0, 85, -5);
		var normal = new Vector3(0, 85, 0);
		var ray = new Ray(position, normal - position);

		var itemstack = new ItemStack((int)BlockType.WoodenDoor, 1);

		_player.Inventory[0] = itemstack;
		_player.Inventory.CurrentItem = _player.Inventory[0];
		
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsTrue(_map.GetBlock(0, 85, -1) == null);
		Assert.IsTrue(_map.GetBlock(0, 86, -1) == null);
	}

	[Test]
	[Order(20)]
	public void CheckPossibilityBuildDoorBlockOnTopSide()
	{
		// Ray down from y 88 onto the anchor; the door must fill (0,86,0) and (0,87,0), the two
		// cells above it.
		var position = new Vector3(0, 88, 0);
		var normal = new Vector3(0, 85, 0);
		var ray = new Ray(position, normal - position);

		var itemstack = new ItemStack((int)BlockType.WoodenDoor, 1);

		_player.Inventory[0] = itemstack;
		_player.Inventory.CurrentItem = _player.Inventory[0];
		
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsNotNull(_map.GetBlock(0, 86, 0));
		Assert.IsNotNull(_map.GetBlock(0, 87, 0));
	}

	[Test]
	[Order(21)]
	public void CheckPossibilityBuildDoorBlockOnBottomSide()
	{
		var position = new Vector3(0, 81, 0);
		var normal = new Vector3(0, 85, 0);
		var ray = new Ray(position, normal - position);

		var itemstack = new ItemStack((int)BlockType.WoodenDoor, 1);

		_player.Inventory[0] = itemstack;
		_player.Inventory.CurrentItem = _player.Inventory[0];
		
		// Ray up from y 81; nothing may appear below the anchor at (0,84,0).
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsTrue(_map.GetBlock(0, 84, 0) == null);
	}

	[Test]
	[Order(22)]
	public void CheckCorrectDoorMetadataAndDestroyDoor()
	{
		// Reads the door placed by the top-side test: the cell at y 87 has the 8 bit set and the
		// one at y 86 does not (10 = 2 + 8).
		Assert.IsTrue(_map.GetBlockData(0, 86, 0).Data == 2);
		Assert.IsTrue(_map.GetBlockData(0, 87, 0).Data == 10);

		// Ray from (2,86,2) toward the door cell at (0,86,0).
		var position = new Vector3(2, 86, 2);
		var normal = new Vector3(0, 86, 0);
		var ray = new Ray(position, normal - position);

		_map.PerformActionOnBlock(ray);

		// One action sets the 4 bit on both cells: 2 becomes 6 and 10 becomes 14.
		Assert.IsTrue(_map.GetBlockData(0, 86, 0).Data == 6);
		Assert.IsTrue(_map.GetBlockData(0, 87, 0).Data == 14);

		//Open/Close Door.

		position = new Vector3(2, 86, 2);
		// A second identical action clears the 4 bit again, giving back 2 and 10.
		normal = new Vector3(0, 86, 0);
		ray = new Ray(position, normal - position);

		_map.PerformActionOnBlock(ray);

		Assert.IsTrue(_map.GetBlockData(0, 86, 0).Data == 2);
		Assert.IsTrue(_map.GetBlockData(0, 87, 0).Data == 10);

		// Digs the dirt anchor at y 85, then checks that it and every Directions neighbour,
		// including the door cell at y 86, are empty.
		normal = new Vector3(0, 85, 0);

		var block = _map.GetBlock(normal);

		_game.DigBlock(_map, block, normal, 1);

		foreach(var pos in Vector3i.Directions.Select(dir => normal + dir))
			Assert.IsTrue(_map.GetBlock(pos) == null);

		Assert.IsTrue(_map.GetBlock(normal) == null);
	}

	///<summary>
	///Test for check possibility build bed.
	///</summary>
	[Test]
	[Order(23)]
	public void CheckPossibilitySetDirtBlockBedTester()
	{
		// Two dirt anchors side by side at x 0 and x 1, y 95; the bed tests place on them.
		Assert.IsTrue(_map.GetBlockData(0, 95, 0).Block == null);
		_map.SetBlockAndRecompute(new BlockData(2), new Vector3i(0, 95, 0));
		_map.SetBlockAndRecompute(new BlockData(2), new Vector3i(1, 95, 0));
        Assert.IsNotNull(_map.GetBlock(0, 95, 0));
		Assert.IsNotNull(_map.GetBlock(1, 95, 0));
    }
	
	[Test]
	[Order(24)]
	public void CheckPossibilityBuildBedBlockOnBackSide()
	{
		var position = new Vector3(0, 95, 5);
		var normal = new Vector3(0, 95, 0);
		var ray = new Ray(position, normal - position);

		// One bed per test; the four side tests each expect no block in the cell checked next to
		// the anchors.
		var itemstack = new ItemStack((int)BlockType.Bed, 1);

		_player.Inventory[0] = itemstack;
		_player.Inventory.CurrentItem = _player.Inventory[0];
		
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsTrue(_map.GetBlock(0, 95, 1) == null);
	}
	
	[Test]
	[Order(25)]
	public void CheckPossibilityBuildBedBlockOnLeftSide()
	{
		var position = new Vector3(5, 95, 0);
		var normal = new Vector3(0, 95, 0);
		var ray = new Ray(position, normal - position);

		var itemstack = new ItemStack((int)BlockType.Bed, 1);

		_player.Inventory[0] = itemstack;
		_player.Inventory.CurrentItem = _player.Inventory[0];
		
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsTrue(_map.GetBlock(-1, 95, 0) == null);
	}

	[Test]
	[Order(26)]
	public void CheckPossibilityBuildBedBlockOnRightSide()
	{
		var position = new Vector3(-5, 95, 0);
		var normal = new Vector3(0, 95, 0);
		var ray = new Ray(position, normal - position);

		var itemstack = new ItemStack((int)BlockType.Bed, 1);

		_player.Inventory[0] = itemstack;
		_player.Inventory.CurrentItem = _player.Inventory[0];
		
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		// Checks x 2, the cell beyond the second anchor at x 1.
		Assert.IsTrue(_map.GetBlock(2, 95, 0) == null);
	}

	[Test]
	[Order(27)]
	public void CheckPossibilityBuildBedBlockOnFrontSide()
	{
		var position = new Vector3(0, 95, -5);
		var normal = new Vector3(0, 95, 0);
		var ray = new Ray(position, normal - position);

		var itemstack = new ItemStack((int)BlockType.Bed, 1);

		_player.Inventory[0] = itemstack;
		_player.Inventory.CurrentItem = _player.Inventory[0];
		
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsTrue(_map.GetBlock(0, 95, -1) == null);
	}

	[Test]
	[Order(28)]
	public void CheckPossibilityBuildBedBlockOnTopSide()
	{
		// Ray from (1,105,0), direction (-1,-10,0); no bed half may appear at (-1,96,0).
		var position = new Vector3(1, 105, 0);
		var normal = new Vector3(0, 95, 0);
		var ray = new Ray(position, normal - position);

		var itemstack = new ItemStack((int)BlockType.Bed, 1);

		_player.Inventory[0] = itemstack;
		_player.Inventory.CurrentItem = _player.Inventory[0];
		
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsTrue(_map.GetBlock(-1, 96, 0) == null);
	}

	[Test]
	[Order(29)]
	public void CheckPossibilityBuildBedBlockOnTopSideOnRightDirection()
	{
		
		// With a yaw of -90 degrees the bed placed from above must occupy (0,96,0) and (1,96,0),
		// lying over both anchors, and the anchors must remain.
		_player.Rotation = Quaternion.Euler(0, -90, 0);
		
		var position = new Vector3(0, 98, -1);
		var normal = new Vector3(0, 95, 0);
		var ray = new Ray(position, normal - position);

		var itemstack = new ItemStack((int)BlockType.Bed, 1);

		_player.Inventory[0] = itemstack;
		_player.Inventory.CurrentItem = _player.Inventory[0];
		
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsNotNull(_map.GetBlock(0, 96, 0));
		Assert.IsNotNull(_map.GetBlock(1, 96, 0));
		Assert.IsNotNull(_map.GetBlock(0, 95, 0));
		Assert.IsNotNull(_map.GetBlock(1, 95, 0));
	}

	[Test]
	[Order(30)]
	public void CheckMetadataAndRemoveOnHalfBed()
	{
		var blockCave = _map.GetBlockData(0, 96, 0);
		
		// Reads the bed from the previous test: the half at x 0 has the 8 bit clear and the half
		// at x 1 has it set.
		Assert.IsTrue((blockCave.Data & 8) == 0);

		blockCave = _map.GetBlockData(1, 96, 0);
		
		Assert.IsTrue((blockCave.Data & 8) != 0);

		var normal = new Vector3(0, 96, 0);

		var block = _map.GetBlock(normal);

		// Digging one half must remove both halves.
		_game.DigBlock(_map, block, normal, 1);

		Assert.IsTrue(_map.GetBlock(0, 96, 0) == null);
		Assert.IsTrue(_map.GetBlock(1, 96, 0) == null);

	}

	[Test]
	[Order(31)]
	public void CheckPossibleBuildBedBlockOnWrongDirection()
	{
		
		// With a yaw of +90 degrees, placing from (0,98,1) must leave (0,96,0) and (0,96,1) empty.
		_player.Rotation = Quaternion.Euler(0, 90, 0);
		
		var position = new Vector3(0, 98, 1);
		var normal = new Vector3(0, 95, 0);
		var ray = new Ray(position, normal - position);

		var itemstack = new ItemStack((int)BlockType.Bed, 1);

		// The stack is added through AddItemStackToInventory instead of being written to slot 0,
		// then made current.
		_player.Inventory.AddItemStackToInventory(itemstack);
		_player.Inventory.CurrentItem = itemstack;
		
		_map.UseItem(ray, _player.Inventory.CurrentItem);

		Assert.IsTrue(_map.GetBlock(0, 96, 0) == null);
		Assert.IsTrue(_map.GetBlock(0, 96, 1) == null);
	}

	[Test]
	[Order(32)]
	public void CheckRemoveBlocksUnderBed()
	{
		
		// Places the bed over both anchors again with the -90 yaw used in the successful placement
		// test.
		_player.Rotation = Quaternion.Euler(0, -90, 0);
		
		var position = new Vector3(0, 98, -1);
		var normal = new Vector3(0, 95, 0);
		var ray = new Ray(position, normal - position);

		var itemstack = new ItemStack((int)BlockType.Bed, 1);

		_player.Inventory.AddItemStackToInventory(itemstack);
		_player.Inventory.CurrentItem = itemstack;
		
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsNotNull(_map.GetBlock(0, 96, 0));
		Assert.IsNotNull(_map.GetBlock(1, 96, 0));

		normal = new Vector3(0, 95, 0);

		var block = _map.GetBlock(normal);

		// Both dirt anchors are dug one after the other.
		_game.DigBlock(_map, block, normal, 1);

		normal = new Vector3(1, 95, 0);

		block = _map.GetBlock(normal);

		_game.DigBlock(_map, block, normal, 1);

		Assert.IsTrue(_map.GetBlock(0, 95, 0) == null);
		Assert.IsTrue(_map.GetBlock(1, 95, 0) == null);

		// Unlike the torches, ladders and door, both bed halves must stay after the blocks under
		// them are dug.
		Assert.IsNotNull(_map.GetBlock(0, 96, 0));
		Assert.IsNotNull(_map.GetBlock(1, 96, 0));
	}

	[Test]
	[Order(33)]
	public void ReplaceableBlockTester()
	{
		// Tall grass at (0,66,0) rests on dirt at (0,65,0); both ids are checked before the item
		// is used.
		Assert.IsTrue(_map.GetBlockData(0, 65, 0).Block == null);
		_map.SetBlockAndRecompute(new BlockData((byte)BlockType.TallGrass), new Vector3i(0, 66, 0));
		_map.SetBlockAndRecompute(new BlockData(2), new Vector3i(0, 65, 0));
		Assert.IsNotNull(_map.GetBlock(0, 66, 0));
		Assert.IsNotNull(_map.GetBlock(0, 65, 0));
		Assert.AreEqual(_map.GetBlock(0, 66, 0).Id, (byte) BlockType.TallGrass);
		Assert.AreEqual(_map.GetBlock(0, 65, 0).Id, (byte) BlockType.Dirt);
		
		// Ray down from y 69 onto the dirt at y 65 with a dirt stack.
		var position = new Vector3(0, 69, 0);
		var normal = new Vector3(0, 65, 0);
		var ray = new Ray(position, normal - position);

		_map.UseItem(ray, new ItemStack((byte)BlockType.Dirt));
		// The dirt must replace the tall grass at (0,66,0) rather than go above it, so (0,66,0)
		// now has the Dirt id.
		Assert.IsNotNull(_map.GetBlock(0, 66, 0));
		Assert.IsTrue(_map.GetBlock(0, 66, 0).Id == (byte)BlockType.Dirt);
	}

	[TearDown]
	public void CleanUp()
	{
		Logger.Log("BlocksTester Cleanup");

		// The colliders container is destroyed only if it exists; DestroyImmediate removes objects
		// at once instead of at the end of the frame.
		GameObject collidersContainer = GameObject.Find("CollidersContainer");
		if (collidersContainer != null)
			GameObject.DestroyImmediate(collidersContainer);

		// These are the two particle types created in SetUp.
		GameObject.DestroyImmediate(_parGen.TorchParticle);
		GameObject.DestroyImmediate(_parGen.FurnaceParticle);

		GameObject particlesContainer = GameObject.Find("ParticlesContainer");
		if (particlesContainer != null)
			GameObject.DestroyImmediate(particlesContainer);

		// Runs last, after the scene objects above are destroyed, and releases what the
		// instantiator created.
		_scriptInstantiator.CleanUp();
	}
}
