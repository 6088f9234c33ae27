/*
 * Builds the catalogue of block kinds and items once, in Awake. Each block kind goes into an array
 * slot by its byte id and gets an item that names it as its block. Items are kept in a dictionary
 * by item id, so an item id may differ from its block's id. Lookups of absent ids give null. The
 * four atlases are fields set from outside.
 */
using System.Collections.Generic;
using Assets.Scripts.Blocks;
using UnityEngine;

/// <summary>
/// The scene's catalogue of block kinds and items, with the atlases they are drawn from.
/// </summary>
public class ItemSet : MonoBehaviour
{
    public Atlas AtlasOpaque;
    public Atlas AtlasTranslucent;
    public Atlas AtlasTransparent;
    public Atlas AtlasItem;

    /// <summary>
    /// One slot per byte value, so any byte id is in range; slots never filled, air's 0 among them,
    /// stay null.
    /// </summary>
    private readonly Block[] _blocks = new Block[256];
    private readonly Dictionary<int, Item> _items = new Dictionary<int, Item>();

    private void Awake()
    {
        // When Awake runs again with items present, the catalogue and the block objects other code
        // holds stay as they were.
        if (_items.Count > 0)
        {
            return;
        }
        AddBlock(new Block { Id = (byte)BlockType.Stone, Name = "Stone" });
        AddBlock(new Block { Id = (byte)BlockType.Dirt, Name = "Dirt" });
        AddBlock(new Block { Id = 3, Name = "Grass Block" });
        AddBlock(new Block { Id = Block.Cobblestone, Name = "Cobblestone" });
        AddBlock(new Block { Id = (byte)BlockType.Bedrock, Name = "Bedrock", Unbreakable = true });
        AddBlock(new Block { Id = (byte)BlockType.Water, Name = "Water", Opaque = false, Translucent = true });
        AddBlock(new Block { Id = 17, Name = "Wood" });
        AddBlock(new Block { Id = 18, Name = "Leaves", Opaque = false });
        AddBlock(new Block { Id = 20, Name = "Glass", Opaque = false });
        AddBlock(new Block { Id = (byte)BlockType.TallGrass, Name = "Tall Grass", Opaque = false, Replaceable = true, OnTop = true });
        AddBlock(new Block { Id = 58, Name = "Workbench", Usable = true });
        // The door's block id is 64 but its item id is 123 (Block.WoodenDoor); Height 0.1875 is
        // the panel's thickness out from the face Door.ShapeFace picks.
        AddBlock(new Door { Id = 64, Name = "Wooden Door", Opaque = false, Height = 0.1875f }, Block.WoodenDoor);
        AddBlock(new Door { Id = 65, Name = "Iron Door", Opaque = false, Height = 0.1875f }, 124);
        AddBlock(new Bed { Id = 75, Name = "Bed", Opaque = false, Height = 0.5625f, Usable = true }, Block.Bed);
        AddBlock(new Block { Id = 76, Name = "Ladder", Opaque = false, OnSides = true, Height = 0.125f });
        AddBlock(new Block { Id = Block.Snow, Name = "Snow", Opaque = false, Replaceable = true, OnTop = true, Height = 0.125f });
        AddBlock(new Block { Id = Block.SnowBlock, Name = "Snow Block" });
        AddBlock(new Block { Id = 80, Name = "Ice", Opaque = false });
        AddBlock(new Block { Id = 81, Name = "Cactus", Opaque = false });
        // A torch may stand on a block or hang on a side face; its shape is a column 0.125 wide
        // and 0.625 tall.
        AddBlock(new Block { Id = Block.Torch, Name = "Torch", Opaque = false, LightEmission = 14, OnTop = true, OnSides = true, Width = 0.125f, Height = 0.625f });
        AddBlock(new Block { Id = Block.Grass, Name = "Grass", Opaque = false, Replaceable = true, OnTop = true, Height = 0.5625f });
        AddBlock(new Block { Id = 122, Name = "Flower", Opaque = false, OnTop = true, Width = 0.125f, Height = 0.625f });
        // An item with no block, so it places nothing, and it stacks one to a slot.
        AddItem(new Item { Id = 26, Name = "Pickaxe", MaxStackSize = 1 });
    }

    /// <summary>
    /// Adds a block kind with the item that places it, which has the block's id unless another is
    /// given.
    /// </summary>
    private void AddBlock(Block block, int itemId = -1)
    {
        _blocks[block.Id] = block;
        // Stone's item keeps id 1; the wooden door, given 123, gets item 123 whose Block is the
        // id-64 door.
        block.Item = new Item { Id = itemId < 0 ? block.Id : itemId, Name = block.Name, Block = block };
        AddItem(block.Item);
    }

    private void AddItem(Item item)
    {
        // A repeated id replaces the earlier item instead of throwing.
        _items[item.Id] = item;
    }

    /// <summary>
    /// The kind of block with this id; null for air.
    /// </summary>
    public Block GetBlock(byte id)
    {
        return _blocks[id];
    }

    public Item GetItem(int id)
    {
        Item item;
        // An id with no item gives null.
        return _items.TryGetValue(id, out item) ? item : null;
    }
}
