/// <summary>
/// A column of the map, or a chunk's place among the chunks.
/// </summary>
public struct Vector2i
{
    public int x;
    public int z;

    public Vector2i(int x, int z)
    {
        this.x = x;
        this.z = z;
    }

    public override string ToString()
    {
        return string.Format("({0}, {1})", x, z);
    }
}
