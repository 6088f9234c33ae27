/// <summary>
/// A kind of block. What a block may do is a property of its kind.
/// </summary>
public class Block
{
    public const byte Cobblestone = 4;
    public const byte Snow = 78;
    public const byte SnowBlock = 79;
    public const byte Torch = 90;
    public const byte Grass = 121;
    public const byte WoodenDoor = 123;

    /// <summary>
    /// The bed's item; the block it places is another id.
    /// </summary>
    public const byte Bed = 125;

    public byte Id;
    public string Name;

    /// <summary>
    /// The item this block drops and is shown as.
    /// </summary>
    public Item Item;

    /// <summary>
    /// Stops light: a full block that can't be seen through.
    /// </summary>
    public bool Opaque = true;

    /// <summary>
    /// Lets light through but is drawn in the translucent pass (water).
    /// </summary>
    public bool Translucent;

    /// <summary>
    /// The light it gives in its own cell.
    /// </summary>
    public byte LightEmission;

    /// <summary>
    /// Nothing can dig or remove it (bedrock).
    /// </summary>
    public bool Unbreakable;
}
