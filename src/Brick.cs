/// <summary>
/// The ground under a spot where a creature may stand.
/// </summary>
public struct Brick
{
    public byte Id;

    public Brick(byte id)
    {
        Id = id;
    }
}
