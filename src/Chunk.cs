/// <summary>
/// A column of 16 by 16 cells through the whole height of the world.
/// </summary>
public class Chunk
{
    public const int Size = 16;
    public const int Height = 128;
    private const int Volume = Size * Size * Height;

    public readonly Vector2i Position;
    public readonly byte[] Ids = new byte[Volume];
    public readonly byte[] Data = new byte[Volume];
    public readonly byte[] SkyLight = new byte[Volume];
    public readonly byte[] BlockLight = new byte[Volume];

    public Chunk(Vector2i position)
    {
        Position = position;
    }

    /// <summary>
    /// The index of a cell given in coordinates inside the chunk.
    /// </summary>
    public static int Index(int x, int y, int z)
    {
        return (y * Size + z) * Size + x;
    }
}
