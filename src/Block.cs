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

    /// <summary>
    /// The faces a block can be placed against, by the data value it then holds: top, bottom,
    /// then the sides.
    /// </summary>
    public static readonly Vector3i[] Faces =
    {
        Vector3i.Up, Vector3i.Down, new Vector3i(1, 0, 0), new Vector3i(-1, 0, 0), new Vector3i(0, 0, -1), new Vector3i(0, 0, 1)
    };

    /// <summary>
    /// The ways a door or a bed faces, by the data value it then holds.
    /// </summary>
    public static readonly Vector3i[] Facings =
    {
        new Vector3i(0, 0, -1), new Vector3i(1, 0, 0), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0)
    };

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

    /// <summary>
    /// Gives way to a block placed into its cell (plants, a snow layer).
    /// </summary>
    public bool Replaceable;

    /// <summary>
    /// Stands on an opaque block below it, or hangs on the opaque block whose side face it is placed
    /// against, and goes with that block; its data is the face's index in Faces (0 standing). A
    /// kind with neither goes anywhere.
    /// </summary>
    public bool OnTop;
    public bool OnSides;

    /// <summary>
    /// The shape rays strike: a square column Width across and Height out from the face it stands
    /// on.
    /// </summary>
    public float Width = 1f;
    public float Height = 1f;

    /// <summary>
    /// Using it opens what it offers (a workbench, a bed).
    /// </summary>
    public bool Usable;

    private bool Attached
    {
        get { return OnTop || OnSides; }
    }

    /// <summary>
    /// An opaque block carries the blocks placed on it.
    /// </summary>
    protected static bool Carries(Map map, Vector3i position)
    {
        Block block = map.GetBlock(position);
        return block != null && block.Opaque;
    }

    /// <summary>
    /// Puts the kind's block into a free or replaceable cell, placed against the face given by its
    /// index in Faces, when the kind may go there; facing is the placer's, as an index in Facings.
    /// </summary>
    public virtual bool Place(Map map, Vector3i position, int face, int facing)
    {
        Block old = map.GetBlock(position);
        int on = OnSides && face > 1 && Carries(map, position - Faces[face]) ? face : 0;
        if (old != null && !old.Replaceable || Attached && on == 0 && !(OnTop && Carries(map, position + Vector3i.Down)))
        {
            return false;
        }
        map.SetBlockAndRecompute(new BlockData(Id, (byte)on, 0, 0), position);
        return true;
    }

    /// <summary>
    /// Puts a two-cell block into two empty cells: the facing in the first, plus 8 in the second.
    /// </summary>
    protected bool PlacePair(Map map, Vector3i first, Vector3i second, int facing)
    {
        if (!map.GetBlockData(first).IsEmpty || !map.GetBlockData(second).IsEmpty)
        {
            return false;
        }
        map.SetBlockAndRecompute(new BlockData(Id, (byte)facing, 0, 0), first);
        map.SetBlockAndRecompute(new BlockData(Id, (byte)(facing + 8), 0, 0), second);
        return true;
    }

    /// <summary>
    /// Whether the block goes when the block in the other cell goes.
    /// </summary>
    public virtual bool RestsOn(byte data, Vector3i position, Vector3i other)
    {
        return Attached && position - Faces[data] == other;
    }

    public virtual bool Use(Map map, Vector3i position, byte data)
    {
        return Usable;
    }

    /// <summary>
    /// The face the shape stands on: the one the block was placed against, or the floor.
    /// </summary>
    protected virtual Vector3i ShapeFace(byte data)
    {
        return Attached ? Faces[data] : Vector3i.Up;
    }

    /// <summary>
    /// Whether a ray, given from the cell's low corner, enters the shape, and the normal of the face
    /// it enters by. A ray starting inside strikes at once, with no normal.
    /// </summary>
    public bool Intersect(byte data, float[] origin, float[] direction, out Vector3i normal)
    {
        Vector3i face = ShapeFace(data);
        int[] up = { face.x, face.y, face.z };
        int axis = -1;
        float distance = 0f;
        float exit = float.MaxValue;
        for (var i = 0; i < 3; i++)
        {
            float min = up[i] > 0 ? 0f : up[i] < 0 ? 1f - Height : 0.5f - Width / 2;
            float max = up[i] > 0 ? Height : up[i] < 0 ? 1f : 0.5f + Width / 2;
            if (direction[i] == 0f)
            {
                if (origin[i] < min || origin[i] > max)
                {
                    exit = -1f;
                }
                continue;
            }
            float near = ((direction[i] > 0f ? min : max) - origin[i]) / direction[i];
            float far = ((direction[i] > 0f ? max : min) - origin[i]) / direction[i];
            if (near > distance)
            {
                distance = near;
                axis = i;
            }
            exit = System.Math.Min(exit, far);
        }
        var entered = new int[3];
        if (axis >= 0)
        {
            entered[axis] = direction[axis] > 0f ? -1 : 1;
        }
        normal = new Vector3i(entered[0], entered[1], entered[2]);
        return distance <= exit;
    }
}
