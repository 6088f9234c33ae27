/// <summary>
/// What one cell holds: the block id, its data bits and the two light values.
/// </summary>
public struct BlockData
{
    public byte Id;
    public byte Data;
    public byte SkyLight;
    public byte BlockLight;

    /// <summary>
    /// The kind of block, filled in by the map that read the cell; null for air.
    /// </summary>
    public Block Block;

    public BlockData(byte id) : this(id, 0, 0, 0)
    {
    }

    public BlockData(byte id, byte data, byte skyLight, byte blockLight)
    {
        Id = id;
        Data = data;
        SkyLight = skyLight;
        BlockLight = blockLight;
        Block = null;
    }

    public bool IsEmpty
    {
        get { return Id == (byte)BlockType.Air; }
    }

    public string Name
    {
        get { return Block == null ? "Air" : Block.Name; }
    }
}
