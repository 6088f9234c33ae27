/// <summary>
/// A number of one item, as an inventory slot holds it.
/// </summary>
public class ItemStack
{
    public int Id;
    public int StackSize;

    public ItemStack(int id) : this(id, 1)
    {
    }

    public ItemStack(int id, int stackSize)
    {
        Id = id;
        StackSize = stackSize;
    }

    public override bool Equals(object obj)
    {
        var other = obj as ItemStack;
        return other != null && other.Id == Id && other.StackSize == StackSize;
    }

    public override int GetHashCode()
    {
        return Id * 397 ^ StackSize;
    }
}
