/*
 * Builds the same hand-wired scene as FlatMapTester, but in survival mode and without the
 * build-completed handler, then exercises the real player's inventory. Order attributes run the
 * tests in sequence. _itemStack carries the last stack a test created into the tests after it, and
 * several expectations depend on what earlier tests added or cleared. Stacks of item 1 go up to 64
 * in these tests, while item 26 is added one at a time into 36 slots.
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
public class InventoryTester : BaseTest
{
    #region Init

    private static MapOptimizer _mapOptimizer;
    private ItemSet _itemSet;
    private Map _map;
    private Player _player;
    private bool _preparedForComplexLightTest;
    private ScriptInstantiator _scriptInstantiator;
    private EntityList _entities;
    /// <summary>
    /// Set by CheckPossibilityFillInventoryNonStackableItem,
    /// CheckPossibilityRemoveAndPutNonStackableItem and CheckCorrectSetItemStack; read by the
    /// ordered tests that follow each of them.
    /// </summary>
    private ItemStack _itemStack;

    [SetUp]
    public void InventoryTesterSetup()
    {
        var savedGame = new SavedGame(string.Format(Constants.SavePathMap, OptionsStorage.PersistentDataPath, "test1"), "test");

        Globals.IsMultiplayerMode = false;
        // Survival here, where FlatMapTester uses creative.
        Globals.GameType = GameType.Survival;

        _scriptInstantiator = new ScriptInstantiator();

        var audio = _scriptInstantiator.InstantiateScript<Audio>(false);
        var sound = _scriptInstantiator.InstantiateScript<SoundSource>(true);

        CallAwake(sound);
        audio.SoundSourcePrefab = sound;

        CallAwake(audio);

        _scriptInstantiator.InstantiateScript<AudioContainer>(true);

        if (ScriptHost.Instance == null)
        {
            _scriptInstantiator.InstantiateScript<ScriptHost>(true);
        }

        var hud = _scriptInstantiator.InstantiateScript<HUD>(false);
        hud.gameObject.AddComponent<UIRoot>();
        hud.gameObject.name = @"UI";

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

        _player = InstantiatePlayer(_scriptInstantiator, _map);

        CallAwake(_player);

        // All tests go through _player.Inventory. The mocks below are given only to game.
        _player.InitInventory(null, null, null);

        PlayerInput playerInputMock = MockRepository.GenerateMock<PlayerInput>();
        playerInputMock.Stub(x => x.Enabled).Repeat.Any();

        Player playerMock = MockRepository.GenerateMock<Player>();
        playerMock.Stub(x => x.SetStrafingAndForward(0, 0)).IgnoreArguments();

        FileBase.Init(savedGame);

        var saves = _scriptInstantiator.InstantiateScript<SavedChunks>(true);

        CallAwake(saves);

        var chunkProcessor = (_scriptInstantiator.InstantiateScript<ChunkProcessor>(true));
        chunkProcessor.Init(new VersionPlatform("1.3", "iOS"));

        var level = _scriptInstantiator.InstantiateScript<Level>(true);

        FileProcessor.Instance.Init(savedGame, chunkProcessor, level);
        FileProcessor.Instance.SetSavedChunks(saves);

        var game = _scriptInstantiator.InstantiateScript<Game>(false);

        _mapOptimizer = _scriptInstantiator.InstantiateScript<MapOptimizer>(true);
        CallAwake(_mapOptimizer);

        game.MapOptimizer = _mapOptimizer;

        MobGenerator mobGeneratorMock = MockRepository.GenerateMock<MobGenerator>();
        mobGeneratorMock.Stub(x => x.Decorate(null, null, CreatureType.Creature)).IgnoreArguments();

        var mapGenerator = new MapGenerator(MapGenerator.GeneratorType.Flat, 555, true, mobGeneratorMock);

        var provider = new SinglePlayerChunkProvider(mapGenerator, FileProcessor.Instance);
        // No handler is attached to InitialBuildCompleted here.
        game.MapOptimizer.Init(provider, 555, new Vector3(0f, 36f, 0f), Bounds2i.Infinite);

        game.Player = playerMock;
        game.UserInput = playerInputMock;
        game.Map = _map;
    }

    #endregion

    #region Tests
    
    [Test]
    [Order(1)]
    public void CheckCreativeInventorySize()
    {
        // 36 slots, the same count the filling loops below use.
        Assert.AreEqual(_player.Inventory.Contents.Length, 36);
    }

    [Test]
    [Order(2)]
    public void CheckPossibilityAddedNewItemStackToEmptyStack()
    {
        var inventory = _player.Inventory;
        Assert.IsTrue(inventory.CanPutToInventory(new ItemStack(1, 64)));
    }

    [Test]
    [Order(3)]
    public void CheckPossibilityAddedNewItemStackToFullInventory()
    {
        var inventory = _player.Inventory;
        // 36 full stacks of 64 are expected to leave no room for one more.
        for (var i = 0; i < 36; i++)
        {
            inventory.AddItemStackToInventory(new ItemStack(1, 64));
        }
        Assert.IsTrue(!inventory.CanPutToInventory(new ItemStack(1, 64)));
    }

    [Test]
    [Order(4)]
    public void CheckPossibilityAddedNewItemStackToInventoryAfterClear()
    {
        var inventory = _player.Inventory;
        // After Clear the same full stack is expected to fit again.
        inventory.Clear();
        Assert.IsTrue(inventory.CanPutToInventory(new ItemStack(1, 64)));
    }

    [Test]
    [Order(5)]
    public void CheckPossibilityRemoveItemStack()
    {
        var inventory = _player.Inventory;
        // Fills with 36 stacks of 63, then expects removing the stack in slot 0 to succeed.
        for (var i = 0; i < 36; i++)
        {
            var itemStack = new ItemStack(1, 63);
            inventory.AddItemStackToInventory(itemStack);
        }
        Assert.IsTrue(inventory.RemoveItemStackFromInventory(inventory.Contents[0]));
    }

    [Test]
    [Order(6)]
    public void CheckPossibilityAddedNewItemStackToPartialFullInventory()
    {
        var inventory = _player.Inventory;
        // Expects room for 36 and then 64 of item 1. Clears afterwards so the non-stackable tests
        // start empty.
        Assert.IsTrue(inventory.CanPutToInventory(new ItemStack(1, 36)));                
        Assert.IsTrue(inventory.CanPutToInventory(new ItemStack(1, 64)));
        inventory.Clear();
    }

    [Test]
    [Order(7)]
    public void CheckPossibilityAddedNonStackableItemToEmptyInventory()
    {
        var inventory = _player.Inventory;
        var itemStack = new ItemStack(26, 1);
        Assert.IsTrue(inventory.CanPutToInventory(itemStack));      
    }

    [Test]
    [Order(8)]
    public void CheckPossibilityFillInventoryNonStackableItem()
    {
        var inventory = _player.Inventory;
        // Checks for room before each of the 36 single item 26 stacks. _itemStack ends as the last
        // one added.
        for (var i = 0; i < 36; i++)
        {            
            _itemStack = new ItemStack(26, 1);
            Assert.IsTrue(inventory.CanPutToInventory(_itemStack));
            inventory.AddItemStackToInventory(_itemStack);
        }
    }

    [Test]
    [Order(9)]
    public void CheckPossibilityRemoveAndPutNonStackableItem()
    {
        var inventory = _player.Inventory;
        // Frees slot 0, expects the previous test's stack to fit again, then adds a new stack and
        // keeps it in _itemStack.
        Assert.IsTrue(inventory.RemoveItemStackFromInventory(inventory.Contents[0]));

        Assert.IsTrue(inventory.CanPutToInventory(_itemStack));      
        _itemStack = new ItemStack(26, 1);        
        inventory.AddItemStackToInventory(_itemStack);      
    }
    
    [Test]
    [Order(10)]
    public void CheckPossibilityAddedNonStackableItemToFullInventory()
    {
        var inventory = _player.Inventory;
        // Expects no room for _itemStack as left by the previous test.
        Assert.IsTrue(!inventory.CanPutToInventory(_itemStack)); 
    }

    [Test]
    [Order(11)]
    public void CheckFindNonStackableItem()
    {
        var inventory = _player.Inventory;
        // Looks up the stack the earlier tests stored in _itemStack.
        Assert.IsTrue(inventory.HasItemStack(_itemStack));
    }
    
    [Test]
    [Order(12)]
    public void CheckPossibilityRemoveNonStackableItemFromEmptyInventory()
    {
        var inventory = _player.Inventory;
        inventory.Clear();
        // After Clear, removing what slot 0 holds is expected to fail. The second Clear resets the
        // inventory for the indexer tests.
        Assert.IsTrue(!inventory.RemoveItemStackFromInventory(inventory.Contents[0]));
        inventory.Clear();
    }
    
    [Test]
    [Order(13)]
    public void CheckCorrectSetItemStack()
    {
        var inventory = _player.Inventory;
        _itemStack = new ItemStack(1, 35);
        // Writes through the indexer straight into slot 4. Slot 1 is expected to stay empty.
        inventory[4] = _itemStack; 
        Assert.AreEqual(inventory[4].StackSize, 35);
        Assert.IsTrue(inventory[1] == null);       
    }

    [Test]
    [Order(14)]
    public void CheckContainsItemStack()
    {
        var inventory = _player.Inventory;        
        // _itemStack is the 35-item stack placed in slot 4 by the previous test.
        Assert.IsTrue(inventory.HasItemStack(_itemStack));    
    }

    [Test]
    [Order(15)]
    public void CheckStackSizeAfterAddNewItemStack()
    {
        var inventory = _player.Inventory;
        // With slot 4 holding 35, adding 35 more is expected to top slot 4 up to 64 by moving 29.
        // The remaining 35 - 29 = 6 land in slot 0.
        inventory.AddItemStackToInventory(new ItemStack(1, 35));
        Assert.AreEqual(inventory[4].StackSize, 64);
        Assert.AreEqual(inventory[0].StackSize, 6);       
        Assert.IsTrue(inventory.HasItemStack(inventory[0]));
    }

    #endregion

    #region Clean Up

    [TearDown]
    public void CleanUp()
    {
        Logger.Log("Inventory Tester Cleanup");

        var colliders = GameObject.Find("CollidersContainer");

        if (colliders != null)
            Object.DestroyImmediate(colliders);

        _scriptInstantiator.CleanUp();
    }

    #endregion
}
