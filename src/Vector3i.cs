/*
 * Integer cell coordinates of the map. Cells compare by value, can be added and subtracted, can
 * offset a float point by whole cells, and a float point rounds to its nearest cell; Directions
 * lists the six face neighbours.
 */
using UnityEngine;

/// <summary>
/// A cell of the map.
/// </summary>
public struct Vector3i
{
    public int x;
    public int y;
    public int z;

    public static readonly Vector3i Up = new Vector3i(0, 1, 0);

    public static readonly Vector3i Down = new Vector3i(0, -1, 0);

    /// <summary>
    /// The six neighbouring offsets.
    /// </summary>
    public static readonly Vector3i[] Directions =
    {
        new Vector3i(1, 0, 0), new Vector3i(-1, 0, 0),
        new Vector3i(0, 1, 0), new Vector3i(0, -1, 0),
        new Vector3i(0, 0, 1), new Vector3i(0, 0, -1)
    };

    public Vector3i(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    /// <summary>
    /// The cell whose centre is nearest to a point given in cell coordinates.
    /// </summary>
    public static Vector3i Round(Vector3 v)
    {
        // Mathf.RoundToInt sends halves to the even integer, so (0.5, 1.5, -2.5) gives (0, 2, -2),
        // not (1, 2, -3).
        return new Vector3i(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y), Mathf.RoundToInt(v.z));
    }

    /// <summary>
    /// Moves a float point by a whole cell step; for example, (0.5, 0, 0) + (1, 0, 0) gives (1.5,
    /// 0, 0).
    /// </summary>
    public static Vector3 operator +(Vector3 a, Vector3i b)
    {
        return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static Vector3i operator +(Vector3i a, Vector3i b)
    {
        return new Vector3i(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static Vector3i operator -(Vector3i a, Vector3i b)
    {
        return new Vector3i(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static bool operator ==(Vector3i a, Vector3i b)
    {
        return a.x == b.x && a.y == b.y && a.z == b.z;
    }

    public static bool operator !=(Vector3i a, Vector3i b)
    {
        return !(a == b);
    }

    /// <summary>
    /// A boxed cell with equal fields counts as equal. With GetHashCode, this lets the struct serve
    /// as a dictionary or set key.
    /// </summary>
    public override bool Equals(object obj)
    {
        return obj is Vector3i && this == (Vector3i)obj;
    }

    public override int GetHashCode()
    {
        // The products wrap on overflow in C#'s default unchecked context, and equal cells always
        // give equal hashes, as Equals requires.
        return (x * 73856093) ^ (y * 19349663) ^ (z * 83492791);
    }

    public override string ToString()
    {
        return string.Format("({0}, {1}, {2})", x, y, z);
    }
}
