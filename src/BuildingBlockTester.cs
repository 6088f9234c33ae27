/*
 * Tests where a held item may be placed in a flat survival world, by casting rays with
 * Map.GetPositions and Map.UseItem around the block at (10, 69, 10). Each test runs the SetUp,
 * which builds the single-player object graph that later calls rely on: audio, UI roots, item set,
 * entity list, map, player, file processing, chunk processor and map optimizer. The test then
 * clears a 5×8×5 box of cells with PrepareAreaForTestingMakeEmpty, runs one
 * PrepareAreaForTestingBuild… helper, aims a ray and checks both the cell GetPositions reports and
 * whether UseItem changed that cell. Rays negate the block x coordinate, so block x = 10 is
 * targeted from world x = -10.
 */
using NUnit.Framework;
using Rhino.Mocks;
using UnityEngine;
using Assets.Scripts.Events.Base;

[TestFixture]
public partial class BuildingBlockTester : BaseTest
{
	/// <summary>
	/// Static, so every fixture instance shares one reference, and each SetUp replaces it. The same
	/// object is also handed to _game.MapOptimizer.
	/// </summary>
	private static MapOptimizer _mapOptimizer;

	private ItemSet _itemSet;

	private Map _map;

	/// <summary>
	/// The player whose inventory the tests fill and whose CurrentItem they pass to Map.UseItem. It
	/// is not the mocked player given to _game.Player.
	/// </summary>
	private Player _player;

	private bool _preparedForComplexLightTest;

	private ScriptInstantiator _scriptInstantiator;

	private Game _game;

	private EntityList _entityList;

	/// <summary>
	/// Runs before every test, so the whole world is rebuilt each time. Fields that Awake may read
	/// are always set before the matching CallAwake: SoundSourcePrefab, the four atlases and
	/// MobPrefabs.
	/// </summary>
	[SetUp]
	public void BuildingBlockTesterSetup()
	{
		// Save path built from the persistent data path with the names "test1" and "test".
		// FileBase and FileProcessor are later initialised with this same object.
		var savedGame = new Assets.Scripts.Tools.FileProcessing.SavedGame(string.Format(Constants.SavePathMap, OptionsStorage.PersistentDataPath, "test1"), "test");
		Globals.IsMultiplayerMode = false;
		Globals.GameType = GameType.Survival;
		_scriptInstantiator = new ScriptInstantiator();
		var audio = this._scriptInstantiator.InstantiateScript<Audio>(false);
		var soundSource = this._scriptInstantiator.InstantiateScript<SoundSource>(true);
		audio.SoundSourcePrefab = soundSource;
		this.CallAwake(audio);
		this._scriptInstantiator.InstantiateScript<AudioContainer>(true);
		// SetUp runs once per test, so a ScriptHost is created only when none exists yet. This
		// keeps repeated runs from adding a second host.
		if (ScriptHost.Instance == null)
		{
			this._scriptInstantiator.InstantiateScript<ScriptHost>(true);
		}
		var uiRoot = this._scriptInstantiator.InstantiateScript<UIRoot>(true);
		// Both the UIRoot object and the HUD object are named "UI", and the HUD also gets its own
		// UIRoot component.
		uiRoot.gameObject.name = "UI";
		var hud = this._scriptInstantiator.InstantiateScript<HUD>(false);
		hud.gameObject.AddComponent<UIRoot>();
		hud.gameObject.name = "UI";
		this._itemSet = this._scriptInstantiator.InstantiateScript<ItemSet>(false);
		this._itemSet.AtlasOpaque = new Atlas();
		this._itemSet.AtlasTranslucent = new Atlas();
		this._itemSet.AtlasTransparent = new Atlas();
		this._itemSet.AtlasItem = new Atlas();
		this.CallAwake(this._itemSet);
		this._entityList = this._scriptInstantiator.InstantiateScript<EntityList>(false);
		this._entityList.MobPrefabs = new EntityList.MobPrefabsContainer();
		this.CallAwake(this._entityList);
		this._map = this._scriptInstantiator.InstantiateScript<Map>(true);
		// The map gets the item set only after the item set's Awake has run with its atlases in
		// place.
		this._map.ItemSet = this._itemSet;
		var timeController = this._scriptInstantiator.InstantiateScript<TimeController>(false);
		this.CallAwake(timeController);
		this._scriptInstantiator.InstantiateScript<ThreadProcessor>(true);
		this._player = this.InstantiatePlayer(this._scriptInstantiator, this._map);
		this.CallAwake(this._player);
		// Inventory is set up with all-null arguments, so the Inventory[0] writes in the helpers
		// work on a fresh inventory.
		this._player.InitInventory(null, null, null);
		// FileBase is initialised before SavedChunks is created and woken, and before
		// FileProcessor.Init receives the chunk processor and level.
		FileBase.Init(savedGame);
		var savedChunks = this._scriptInstantiator.InstantiateScript<SavedChunks>(true);
		this.CallAwake(savedChunks);
		var chunkProcessor = this._scriptInstantiator.InstantiateScript<ChunkProcessor>(true);
		chunkProcessor.Init(new VersionPlatform("1.3", "iOS"));
		var level = this._scriptInstantiator.InstantiateScript<Level>(true);
		// FileProcessor.Instance is initialised and then given the saved chunks. The chunk
		// provider built below reads chunks through this same instance.
		Assets.Scripts.Tools.FileProcessing.FileProcessor.Instance.Init(savedGame, chunkProcessor, level);
		Assets.Scripts.Tools.FileProcessing.FileProcessor.Instance.SetSavedChunks(savedChunks);
		this._game = this._scriptInstantiator.InstantiateScript<Game>(false);
		_mapOptimizer = this._scriptInstantiator.InstantiateScript<MapOptimizer>(true);
		this.CallAwake(_mapOptimizer);
		this._game.MapOptimizer = _mapOptimizer;
		// The same seed goes to both MapGenerator and MapOptimizer.Init.
		var seed = 555;
		var mobGenerator = MockRepository.GenerateMock<MobGenerator>();
		// IgnoreArguments lets the stub match Decorate calls with any arguments, not only the
		// null, null, CreatureType.Creature written here.
		mobGenerator.Stub(x => x.Decorate(null, null, CreatureType.Creature)).IgnoreArguments();
		// Flat generator type, so terrain around the test area is a level surface built from seed
		// 555 and the stubbed mob generator.
		var mapGenerator = new MapGenerator(MapGenerator.GeneratorType.Flat, seed, true, mobGenerator);
		var playerInput = MockRepository.GenerateMock<PlayerInput>();
		playerInput.Stub(x => x.Enabled).Repeat.Any();
		// A mocked Player is woken and has its inventory initialised like the real one.
		// SetStrafingAndForward is stubbed for any arguments, and this mock is what _game.Player
		// receives.
		var player = MockRepository.GenerateMock<Player>();
		this.CallAwake(player);
		player.InitInventory(null, null, null);
		player.Stub(x => x.SetStrafingAndForward(0f, 0f)).IgnoreArguments();
		var chunkProvider = new SinglePlayerChunkProvider(mapGenerator, Assets.Scripts.Tools.FileProcessing.FileProcessor.Instance);
		// The optimizer is started with the single-player chunk provider, the shared seed, the
		// start position (0, 36, 0) and unlimited 2D bounds.
		this._game.MapOptimizer.Init(chunkProvider, seed, new Vector3(0f, 36f, 0f), Bounds2i.Infinite);
		this._game.Player = player;
		this._game.UserInput = playerInput;
		this._game.Map = this._map;
	}

	/// <summary>
	/// Digs out every non-null block in x 8..12, y 67..74, z 8..12 around (10, 69, 10), which is 5
	/// × 8 × 5 = 200 cells. Tests then start from empty space. Cells that already hold no block are
	/// skipped, because DigBlock is called only when GetBlock returns something.
	/// </summary>
	private void PrepareAreaForTestingMakeEmpty()
	{
		// Resets the real player to the identity rotation before the area is cleared.
		this._player.Rotation = Quaternion.Euler(0f, 0f, 0f);
		var offsets = new[]
		{
			-2,
			-1,
			0,
			1,
			2
		};
		var heights = new[]
		{
			-2,
			-1,
			0,
			1,
			2,
			3,
			4,
			5
		};
		var center = new Vector3i(10, 69, 10);
		foreach (var i in offsets)
		{
			foreach (var j in heights)
			{
				foreach (var k in offsets)
				{
					var position = new Vector3i(center.x + i, center.y + j, center.z + k);
					var block = this._map.GetBlock(position);
					if (block != null)
					{
						// The last argument, 1f, is passed on to Game.DigBlock for every dug cell.
						this._game.DigBlock(this._map, block, position, 1f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears the layers at and below the centre height, y 66..69, over the same 5×5 footprint
	/// around (10, 69, 10). That is 5 × 4 × 5 = 100 cells, and empty cells are skipped as above.
	/// </summary>
	private void PrepareAreaForTestingRemoveBlockUnderFlatTerrain()
	{
		var offsets = new[]
		{
			-2,
			-1,
			0,
			1,
			2
		};
		var depths = new[]
		{
			0,
			-1,
			-2,
			-3
		};
		var center = new Vector3i(10, 69, 10);
		foreach (var i in offsets)
		{
			foreach (var j in depths)
			{
				foreach (var k in offsets)
				{
					var position = new Vector3i(center.x + i, center.y + j, center.z + k);
					var block = this._map.GetBlock(position);
					if (block != null)
					{
						this._game.DigBlock(this._map, block, position, 1f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets the base block at (10, 69, 10) and then uses a torch with a ray straight down at that
	/// column. Start (-10, 72, 10) minus end (-10, 71, 10) gives direction (0, -1, 0). The torch
	/// tests then aim at cells around that column.
	/// </summary>
	private void PrepareAreaForTestingBuildTorch()
	{
		var basePosition = new Vector3i(10, 69, 10);
		var start = new Vector3(-basePosition.x, basePosition.y + 3, basePosition.z);
		var end = new Vector3(-basePosition.x, basePosition.y + 2, basePosition.z);
		var ray = new Ray(start, end - start);
		this._map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), basePosition, true);
		// Slot 0 holds the stack, and CurrentItem points at that same slot object, so UseItem
		// works on the slot's stack.
		this._player.Inventory[0] = new ItemStack(Block.Torch, 64);
		this._player.Inventory.CurrentItem = this._player.Inventory[0];
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
	}

	/// <summary>
	/// Same downward ray as the torch helper, but it places item 122 onto the base block at (10,
	/// 69, 10). The flower tests assert on id 122.
	/// </summary>
	private void PrepareAreaForTestingBuildFlower()
	{
		var basePosition = new Vector3i(10, 69, 10);
		this._map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), basePosition, true);
		var start = new Vector3(-basePosition.x, basePosition.y + 3, basePosition.z);
		var end = new Vector3(-basePosition.x, basePosition.y + 2, basePosition.z);
		var ray = new Ray(start, end - start);
		this._player.Inventory[0] = new ItemStack(122, 64);
		this._player.Inventory.CurrentItem = this._player.Inventory[0];
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
	}

	/// <summary>
	/// Puts base blocks at (10, 69, 10) and (10, 69, 11), one step further in z, before using the
	/// bed item with the usual downward ray at z = 10.
	/// </summary>
	private void PrepareAreaForTestingBuildBed()
	{
		var basePosition = new Vector3i(10, 69, 10);
		this._map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), basePosition, true);
		this._map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), new Vector3i(basePosition.x, basePosition.y, basePosition.z + 1), true);
		var start = new Vector3(-basePosition.x, basePosition.y + 3, basePosition.z);
		var end = new Vector3(-basePosition.x, basePosition.y + 2, basePosition.z);
		var ray = new Ray(start, end - start);
		this._player.Inventory[0] = new ItemStack(Block.Bed, 64);
		this._player.Inventory.CurrentItem = this._player.Inventory[0];
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
	}

	/// <summary>
	/// Same base block and downward ray, placing Block.Grass. The grass test then aims at the cells
	/// beside it.
	/// </summary>
	private void PrepareAreaForTestingBuildGrass()
	{
		var basePosition = new Vector3i(10, 69, 10);
		this._map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), basePosition, true);
		var start = new Vector3(-basePosition.x, basePosition.y + 3, basePosition.z);
		var end = new Vector3(-basePosition.x, basePosition.y + 2, basePosition.z);
		var ray = new Ray(start, end - start);
		this._player.Inventory[0] = new ItemStack(Block.Grass, 64);
		this._player.Inventory.CurrentItem = this._player.Inventory[0];
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
	}

	/// <summary>
	/// The stack size here is 1, not the 64 used by most helpers.
	/// </summary>
	private void PrepareAreaForTestingBuildWorkBench()
	{
		var basePosition = new Vector3i(10, 69, 10);
		this._map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), basePosition, true);
		var start = new Vector3(-basePosition.x, basePosition.y + 3, basePosition.z);
		var end = new Vector3(-basePosition.x, basePosition.y + 2, basePosition.z);
		var ray = new Ray(start, end - start);
		this._player.Inventory[0] = new ItemStack(58, 1);
		this._player.Inventory.CurrentItem = this._player.Inventory[0];
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
	}

	/// <summary>
	/// The ladder helper is the only one centred at z = 9. Its ray is horizontal, from (-10, 69,
	/// 13) to (-10, 69, 12), so the direction is (0, 0, -1) along the base block's height.
	/// </summary>
	private void PrepareAreaForTestingBuildLadder()
	{
		var basePosition = new Vector3i(10, 69, 9);
		this._map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), basePosition, true);
		var start = new Vector3(-basePosition.x, basePosition.y, basePosition.z + 4);
		var end = new Vector3(-basePosition.x, basePosition.y, basePosition.z + 3);
		var ray = new Ray(start, end - start);
		this._player.Inventory[0] = new ItemStack(76, 1);
		this._player.Inventory.CurrentItem = this._player.Inventory[0];
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
	}

	/// <summary>
	/// The door rays start one cell higher than the others, from y 73 down to 72, and still point
	/// straight down at x = 10, z = 10.
	/// </summary>
	private void PrepareAreaForTestingBuildWoodenDoor()
	{
		var basePosition = new Vector3i(10, 69, 10);
		this._map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), basePosition, true);
		var start = new Vector3(-basePosition.x, basePosition.y + 4, basePosition.z);
		var end = new Vector3(-basePosition.x, basePosition.y + 3, basePosition.z);
		var ray = new Ray(start, end - start);
		this._player.Inventory[0] = new ItemStack(Block.WoodenDoor, 1);
		this._player.Inventory.CurrentItem = this._player.Inventory[0];
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
	}

	/// <summary>
	/// Same higher downward ray as the wooden door helper, using item 124 with a stack of 1.
	/// </summary>
	private void PrepareAreaForTestingBuildIronDoor()
	{
		var basePosition = new Vector3i(10, 69, 10);
		this._map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), basePosition, true);
		var start = new Vector3(-basePosition.x, basePosition.y + 4, basePosition.z);
		var end = new Vector3(-basePosition.x, basePosition.y + 3, basePosition.z);
		var ray = new Ray(start, end - start);
		this._player.Inventory[0] = new ItemStack(124, 1);
		this._player.Inventory.CurrentItem = this._player.Inventory[0];
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
	}

	private void PrepareAreaForTestingBuildIce()
	{
		var basePosition = new Vector3i(10, 69, 10);
		var start = new Vector3(-basePosition.x, basePosition.y + 3, basePosition.z);
		var end = new Vector3(-basePosition.x, basePosition.y + 2, basePosition.z);
		var ray = new Ray(start, end - start);
		this._map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), basePosition, true);
		this._player.Inventory[0] = new ItemStack(80, 64);
		this._player.Inventory.CurrentItem = this._player.Inventory[0];
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
	}

	private void PrepareAreaForTestingBuildLeave()
	{
		var basePosition = new Vector3i(10, 69, 10);
		var start = new Vector3(-basePosition.x, basePosition.y + 3, basePosition.z);
		var end = new Vector3(-basePosition.x, basePosition.y + 2, basePosition.z);
		var ray = new Ray(start, end - start);
		this._map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), basePosition, true);
		this._player.Inventory[0] = new ItemStack(18, 64);
		this._player.Inventory.CurrentItem = this._player.Inventory[0];
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
	}

	/// <summary>
	/// Only sets block 3 at (10, 69, 10) with SetBlockAndRecompute. No item is used and no ray is
	/// cast.
	/// </summary>
	private void PrepareAreaForTestingBuildDirt()
	{
		var basePosition = new Vector3i(10, 69, 10);
		this._map.SetBlockAndRecompute(new BlockData(3, 0, 1, 1), basePosition, true);
	}

	private void PrepareAreaForTestingBuildSnow()
	{
		var basePosition = new Vector3i(10, 69, 10);
		var start = new Vector3(-basePosition.x, basePosition.y + 3, basePosition.z);
		var end = new Vector3(-basePosition.x, basePosition.y + 2, basePosition.z);
		var ray = new Ray(start, end - start);
		this._map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), basePosition, true);
		this._player.Inventory[0] = new ItemStack(Block.Snow, 64);
		this._player.Inventory.CurrentItem = this._player.Inventory[0];
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
	}

	private void PrepareAreaForTestingBuildSnowBlock()
	{
		var basePosition = new Vector3i(10, 69, 10);
		var start = new Vector3(-basePosition.x, basePosition.y + 3, basePosition.z);
		var end = new Vector3(-basePosition.x, basePosition.y + 2, basePosition.z);
		var ray = new Ray(start, end - start);
		this._map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), basePosition, true);
		this._player.Inventory[0] = new ItemStack(Block.SnowBlock, 64);
		this._player.Inventory.CurrentItem = this._player.Inventory[0];
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
	}

	private void PrepareAreaForTestingBuildGlass()
	{
		var basePosition = new Vector3i(10, 69, 10);
		var start = new Vector3(-basePosition.x, basePosition.y + 3, basePosition.z);
		var end = new Vector3(-basePosition.x, basePosition.y + 2, basePosition.z);
		var ray = new Ray(start, end - start);
		this._map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), basePosition, true);
		this._player.Inventory[0] = new ItemStack(20, 64);
		this._player.Inventory.CurrentItem = this._player.Inventory[0];
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
	}

	private void PrepareAreaForTestingBuildCactus()
	{
		var basePosition = new Vector3i(10, 69, 10);
		var start = new Vector3(-basePosition.x, basePosition.y + 3, basePosition.z);
		var end = new Vector3(-basePosition.x, basePosition.y + 2, basePosition.z);
		var ray = new Ray(start, end - start);
		this._map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), basePosition, true);
		this._player.Inventory[0] = new ItemStack(81, 64);
		this._player.Inventory.CurrentItem = this._player.Inventory[0];
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
	}

	/// <summary>
	/// After grass is built, a ray along +z at y = 70 is expected to report (10, 70, 9). Using
	/// block 3 along that ray must leave id 3 at (10, 70, 10), not at the reported cell.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachBlockToSouthSideOfGrass()
	{
		this.PrepareAreaForTestingMakeEmpty();
		this.PrepareAreaForTestingBuildGrass();
		Vector3i? position;
		Vector3i? adjacentPosition;
		var basePosition = new Vector3i(10, 69, 10);
		// Start (-10, 70, 7) minus end (-10, 70, 8) gives direction (0, 0, 1), approaching the
		// column from smaller z.
		var start = new Vector3(-basePosition.x, basePosition.y + 1, basePosition.z - 3);
		var end = new Vector3(-basePosition.x, basePosition.y + 1, basePosition.z - 2);
		var ray = new Ray(start, end - start);
		this._map.GetPositions(ray, out position, out adjacentPosition);
		var expectedPosition = new Vector3i(basePosition.x, basePosition.y + 1, basePosition.z - 1);
		Assert.AreEqual(position, expectedPosition);
		this._player.Inventory[0] = new ItemStack(3, 64);
		this._player.Inventory.CurrentItem = this._player.Inventory[0];
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
		expectedPosition = new Vector3i(basePosition.x, basePosition.y + 1, basePosition.z);
		Assert.IsTrue(this._map.GetBlock(expectedPosition).Id == 3);
	}

	/// <summary>
	/// Repeats the torch helper's own downward ray. GetPositions is expected to report (10, 71,
	/// 10), and a second UseItem must leave that cell empty.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachTorchOverAnotherTorch()
	{
		this.PrepareAreaForTestingMakeEmpty();
		this.PrepareAreaForTestingBuildTorch();
		Vector3i? position;
		Vector3i? adjacentPosition;
		var basePosition = new Vector3i(10, 69, 10);
		var start = new Vector3(-basePosition.x, basePosition.y + 3, basePosition.z);
		var end = new Vector3(-basePosition.x, basePosition.y + 2, basePosition.z);
		var ray = new Ray(start, end - start);
		this._map.GetPositions(ray, out position, out adjacentPosition);
		var expectedPosition = new Vector3i(basePosition.x, basePosition.y + 2, basePosition.z);
		Assert.AreEqual(position, expectedPosition);
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
		Assert.IsTrue(this._map.GetBlock(expectedPosition) == null);
	}

	/// <summary>
	/// The ray starts at world x -7 and moves toward -8, i.e. from block x 7 toward 10. It is
	/// expected to report (9, 70, 10), and using the torch must leave that cell empty.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachTorchAtEastSideOfAnotherTorch()
	{
		this.PrepareAreaForTestingMakeEmpty();
		this.PrepareAreaForTestingBuildTorch();
		Vector3i? position;
		Vector3i? adjacentPosition;
		var basePosition = new Vector3i(10, 69, 10);
		var start = new Vector3(-basePosition.x + 3, basePosition.y + 1, basePosition.z);
		var end = new Vector3(-basePosition.x + 2, basePosition.y + 1, basePosition.z);
		var ray = new Ray(start, end - start);
		this._map.GetPositions(ray, out position, out adjacentPosition);
		var expectedPosition = new Vector3i(basePosition.x - 1, basePosition.y + 1, basePosition.z);
		Assert.AreEqual(position, expectedPosition);
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
		Assert.IsTrue(this._map.GetBlock(expectedPosition) == null);
	}

	/// <summary>
	/// Mirror of the east case. The start -(10 + 3) = -13 moves toward -12, i.e. from block x 13
	/// toward 10. The expected cell is (11, 70, 10), and it must stay empty.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachTorchAtWestSideOfAnotherTorch()
	{
		this.PrepareAreaForTestingMakeEmpty();
		this.PrepareAreaForTestingBuildTorch();
		Vector3i? position;
		Vector3i? adjacentPosition;
		var basePosition = new Vector3i(10, 69, 10);
		var start = new Vector3(-(basePosition.x + 3), basePosition.y + 1, basePosition.z);
		var end = new Vector3(-(basePosition.x + 2), basePosition.y + 1, basePosition.z);
		var ray = new Ray(start, end - start);
		this._map.GetPositions(ray, out position, out adjacentPosition);
		var expectedPosition = new Vector3i(basePosition.x + 1, basePosition.y + 1, basePosition.z);
		Assert.AreEqual(position, expectedPosition);
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
		Assert.IsTrue(this._map.GetBlock(expectedPosition) == null);
	}

	/// <summary>
	/// Ray along +z at y = 70 from z 7. The expected cell is (10, 70, 9), and the torch must not be
	/// placed there.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachTorchAtSouthSideOfAnotherTorch()
	{
		this.PrepareAreaForTestingMakeEmpty();
		this.PrepareAreaForTestingBuildTorch();
		Vector3i? position;
		Vector3i? adjacentPosition;
		var basePosition = new Vector3i(10, 69, 10);
		var start = new Vector3(-basePosition.x, basePosition.y + 1, basePosition.z - 3);
		var end = new Vector3(-basePosition.x, basePosition.y + 1, basePosition.z - 2);
		var ray = new Ray(start, end - start);
		this._map.GetPositions(ray, out position, out adjacentPosition);
		var expectedPosition = new Vector3i(basePosition.x, basePosition.y + 1, basePosition.z - 1);
		Assert.AreEqual(position, expectedPosition);
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
		Assert.IsTrue(this._map.GetBlock(expectedPosition) == null);
	}

	/// <summary>
	/// Ray along -z at y = 70 from z 13. The expected cell is (10, 70, 11), and the torch must not
	/// be placed there.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachTorchAtNorthSideOfAnotherTorch()
	{
		this.PrepareAreaForTestingMakeEmpty();
		this.PrepareAreaForTestingBuildTorch();
		Vector3i? position;
		Vector3i? adjacentPosition;
		var basePosition = new Vector3i(10, 69, 10);
		var start = new Vector3(-basePosition.x, basePosition.y + 1, basePosition.z + 3);
		var end = new Vector3(-basePosition.x, basePosition.y + 1, basePosition.z + 2);
		var ray = new Ray(start, end - start);
		this._map.GetPositions(ray, out position, out adjacentPosition);
		var expectedPosition = new Vector3i(basePosition.x, basePosition.y + 1, basePosition.z + 1);
		Assert.AreEqual(position, expectedPosition);
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
		Assert.IsTrue(this._map.GetBlock(expectedPosition) == null);
	}

	/// <summary>
	/// Builds its own setup instead of using a helper. The base block sits at (10, 73, 10), and a
	/// torch is used with a horizontal -z ray at y = 73. The torch must land at (10, 73, 11), on
	/// the +z face.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachTorchUnderAnotherTorch()
	{
		this.PrepareAreaForTestingMakeEmpty();
		var basePosition = new Vector3i(10, 69, 10);
		this._map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), new Vector3i(basePosition.x, basePosition.y + 4, basePosition.z), true);
		// CurrentItem is assigned a new stack directly, without writing inventory slot 0 as the
		// helpers do.
		this._player.Inventory.CurrentItem = new ItemStack(Block.Torch, 64);
		var start = new Vector3(-basePosition.x, basePosition.y + 4, basePosition.z + 3);
		var end = new Vector3(-basePosition.x, basePosition.y + 4, basePosition.z + 2);
		var ray = new Ray(start, end - start);
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
		Assert.AreEqual(this._map.GetBlock(basePosition.x, basePosition.y + 4, basePosition.z + 1).Id, Block.Torch);
		Vector3i? position;
		Vector3i? adjacentPosition;
		start = new Vector3(-basePosition.x, basePosition.y + 2, basePosition.z + 1);
		end = new Vector3(-basePosition.x, basePosition.y + 3, basePosition.z + 1);
		// Only the direction is taken from start and end: (0, 1, 0), straight up. The origin is
		// offset to (-10.041, 71.21, 10.75), inside the column under the torch. GetPositions is
		// expected to report (10, 72, 11), and using the torch must leave that cell empty.
		ray = new Ray(new Vector3(-basePosition.x - 0.041f, basePosition.y + 2 + 0.21f, basePosition.z + 0.75f), end - start);
		this._map.GetPositions(ray, out position, out adjacentPosition);
		var expected = new Vector3i(basePosition.x, basePosition.y + 3, basePosition.z + 1);
		Assert.AreEqual(position, expected);
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
		Assert.IsTrue(this._map.GetBlock(expected) == null);
	}

	/// <summary>
	/// The downward ray is shifted to z 9.9, just off the column centre. It is still expected to
	/// report (10, 70, 10), the cell above the base block. Using a torch there must keep id 122 in
	/// that cell rather than replace it.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachTorchOnSideWhereExistsFlower()
	{
		this.PrepareAreaForTestingMakeEmpty();
		this.PrepareAreaForTestingBuildFlower();
		Vector3i? position;
		Vector3i? adjacentPosition;
		var basePosition = new Vector3i(10, 69, 10);
		var start = new Vector3(-basePosition.x, basePosition.y + 3, basePosition.z - 0.1f);
		var end = new Vector3(-basePosition.x, basePosition.y + 2, basePosition.z - 0.1f);
		var ray = new Ray(start, end - start);
		this._map.GetPositions(ray, out position, out adjacentPosition);
		var expectedPosition = new Vector3i(basePosition.x, basePosition.y + 1, basePosition.z);
		Assert.AreEqual(position, expectedPosition);
		this._player.Inventory[0] = new ItemStack(Block.Torch, 64);
		this._player.Inventory.CurrentItem = this._player.Inventory[0];
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
		Assert.IsTrue(this._map.GetBlock(expectedPosition).Id == 122);
	}

	/// <summary>
	/// The straight-down ray at the column centre is expected to report (10, 71, 10), above the
	/// cell the flower item was used on. Using a torch must leave (10, 71, 10) empty.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachTorchOverFlower()
	{
		this.PrepareAreaForTestingMakeEmpty();
		this.PrepareAreaForTestingBuildFlower();
		Vector3i? position;
		Vector3i? adjacentPosition;
		var basePosition = new Vector3i(10, 69, 10);
		var start = new Vector3(-basePosition.x, basePosition.y + 3, basePosition.z);
		var end = new Vector3(-basePosition.x, basePosition.y + 2, basePosition.z);
		var ray = new Ray(start, end - start);
		this._map.GetPositions(ray, out position, out adjacentPosition);
		var expectedPosition = new Vector3i(basePosition.x, basePosition.y + 2, basePosition.z);
		Assert.AreEqual(position, expectedPosition);
		this._player.Inventory[0] = new ItemStack(Block.Torch, 64);
		this._player.Inventory.CurrentItem = this._player.Inventory[0];
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
		Assert.IsTrue(this._map.GetBlock(expectedPosition) == null);
	}

	/// <summary>
	/// Same east-side ray as the torch-on-torch case, now after the flower helper. It expects (9,
	/// 70, 10), and that cell must stay empty after the torch is used.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachTorchAtEastSideOfFlower()
	{
		this.PrepareAreaForTestingMakeEmpty();
		this.PrepareAreaForTestingBuildFlower();
		Vector3i? position;
		Vector3i? adjacentPosition;
		var basePosition = new Vector3i(10, 69, 10);
		var start = new Vector3(-basePosition.x + 3, basePosition.y + 1, basePosition.z);
		var end = new Vector3(-basePosition.x + 2, basePosition.y + 1, basePosition.z);
		var ray = new Ray(start, end - start);
		this._map.GetPositions(ray, out position, out adjacentPosition);
		var expectedPosition = new Vector3i(basePosition.x - 1, basePosition.y + 1, basePosition.z);
		Assert.AreEqual(position, expectedPosition);
		this._player.Inventory[0] = new ItemStack(Block.Torch, 64);
		this._player.Inventory.CurrentItem = this._player.Inventory[0];
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
		Assert.IsTrue(this._map.GetBlock(expectedPosition) == null);
	}

	/// <summary>
	/// West-side ray from block x 13 toward 10 at y = 70. It expects (11, 70, 10), and no torch may
	/// be placed there.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachTorchAtWestSideOfFlower()
	{
		this.PrepareAreaForTestingMakeEmpty();
		this.PrepareAreaForTestingBuildFlower();
		Vector3i? position;
		Vector3i? adjacentPosition;
		var basePosition = new Vector3i(10, 69, 10);
		var start = new Vector3(-(basePosition.x + 3), basePosition.y + 1, basePosition.z);
		var end = new Vector3(-(basePosition.x + 2), basePosition.y + 1, basePosition.z);
		var ray = new Ray(start, end - start);
		this._map.GetPositions(ray, out position, out adjacentPosition);
		var expectedPosition = new Vector3i(basePosition.x + 1, basePosition.y + 1, basePosition.z);
		Assert.AreEqual(position, expectedPosition);
		this._player.Inventory[0] = new ItemStack(Block.Torch, 64);
		this._player.Inventory.CurrentItem = this._player.Inventory[0];
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
		Assert.IsTrue(this._map.GetBlock(expectedPosition) == null);
	}

	/// <summary>
	/// South-side ray along +z at y = 70 from z 7. It expects (10, 70, 9), and that cell must stay
	/// empty after the torch is used.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachTorchAtSouthSideOfFlower()
	{
		this.PrepareAreaForTestingMakeEmpty();
		this.PrepareAreaForTestingBuildFlower();
		Vector3i? position;
		Vector3i? adjacentPosition;
		var basePosition = new Vector3i(10, 69, 10);
		var start = new Vector3(-basePosition.x, basePosition.y + 1, basePosition.z - 3);
		var end = new Vector3(-basePosition.x, basePosition.y + 1, basePosition.z - 2);
		var ray = new Ray(start, end - start);
		this._map.GetPositions(ray, out position, out adjacentPosition);
		var expectedPosition = new Vector3i(basePosition.x, basePosition.y + 1, basePosition.z - 1);
		Assert.AreEqual(position, expectedPosition);
		this._player.Inventory[0] = new ItemStack(Block.Torch, 64);
		this._player.Inventory.CurrentItem = this._player.Inventory[0];
		this._map.UseItem(ray, this._player.Inventory.CurrentItem);
		Assert.IsTrue(this._map.GetBlock(expectedPosition) == null);
	}
}
