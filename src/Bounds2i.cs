/// <summary>
/// A half-open rectangle of columns: Min is inside, Max is not.
/// </summary>
public struct Bounds2i
{
    public Vector2i Min;
    public Vector2i Max;

    /// <summary>
    /// No limit on the area.
    /// </summary>
    public static readonly Bounds2i Infinite = new Bounds2i
    {
        Min = new Vector2i(int.MinValue, int.MinValue),
        Max = new Vector2i(int.MaxValue, int.MaxValue)
    };

    /// <summary>
    /// The square of the given half-size around a centre.
    /// </summary>
    public Bounds2i(Vector2i centre, int halfSize)
    {
        Min = new Vector2i(centre.x - halfSize, centre.z - halfSize);
        Max = new Vector2i(centre.x + halfSize, centre.z + halfSize);
    }

    public bool Contains(int x, int z)
    {
        return x >= Min.x && x < Max.x && z >= Min.z && z < Max.z;
    }
}
