/// <summary>
/// A kind of item: what a stack holds. An item that builds names the block it places.
/// </summary>
public class Item
{
    public int Id;
    public string Name;
    public int MaxStackSize = 64;

    /// <summary>
    /// The block this item places, or null for an item that places nothing.
    /// </summary>
    public Block Block;
}
