using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Tools.FileProcessing;
using UnityEngine;

/// <summary>
/// The world's cells, held in chunks, with the sky and block light that edits recompute.
/// </summary>
public class Map : MonoBehaviour, IEnumerable<Chunk>
{
    public const byte MaxLight = 15;
    public const byte MinLight = 1;

    public ItemSet ItemSet;

    /// <summary>
    /// The local player, whose facing turns the blocks it places.
    /// </summary>
    public Player Player;

    private readonly Dictionary<long, Chunk> _chunks = new Dictionary<long, Chunk>();
    private readonly Queue<Vector3i> _lightQueue = new Queue<Vector3i>();
    private readonly Queue<KeyValuePair<Vector3i, byte>> _darkQueue = new Queue<KeyValuePair<Vector3i, byte>>();

    /// <summary>
    /// The entities made after the map live in it.
    /// </summary>
    private void Awake()
    {
        Entity.Map = this;
    }

    private static long Key(int chunkX, int chunkZ)
    {
        return ((long)chunkX << 32) ^ (uint)chunkZ;
    }

    public IEnumerator<Chunk> GetEnumerator()
    {
        return _chunks.Values.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public bool HasChunk(Vector2i position)
    {
        return _chunks.ContainsKey(Key(position.x, position.z));
    }

    public void AddChunk(Chunk chunk)
    {
        _chunks[Key(chunk.Position.x, chunk.Position.z)] = chunk;
    }

    /// <summary>
    /// The chunk holding a cell and the cell's index in it; null outside the built world.
    /// </summary>
    private Chunk Locate(int x, int y, int z, out int index)
    {
        index = 0;
        if (y < 0 || y >= Chunk.Height)
        {
            return null;
        }
        int chunkX = x >> 4;
        int chunkZ = z >> 4;
        Chunk chunk;
        if (!_chunks.TryGetValue(Key(chunkX, chunkZ), out chunk))
        {
            return null;
        }
        index = Chunk.Index(x - chunkX * Chunk.Size, y, z - chunkZ * Chunk.Size);
        return chunk;
    }

    /// <summary>
    /// A cell outside the built world reads as air under open sky.
    /// </summary>
    public BlockData GetBlockData(int x, int y, int z)
    {
        int index;
        Chunk chunk = Locate(x, y, z, out index);
        if (chunk == null)
        {
            return new BlockData((byte)BlockType.Air, 0, MaxLight, MinLight);
        }
        var data = new BlockData(chunk.Ids[index], chunk.Data[index], chunk.SkyLight[index], chunk.BlockLight[index]);
        data.Block = ItemSet.GetBlock(data.Id);
        return data;
    }

    public BlockData GetBlockData(Vector3i position)
    {
        return GetBlockData(position.x, position.y, position.z);
    }

    public BlockData GetBlockData(Vector3 position)
    {
        return GetBlockData(Vector3i.Round(position));
    }

    /// <summary>
    /// The kind of block in a cell; null for air.
    /// </summary>
    public Block GetBlock(int x, int y, int z)
    {
        return GetBlockData(x, y, z).Block;
    }

    public Block GetBlock(Vector3i position)
    {
        return GetBlockData(position).Block;
    }

    public Block GetBlock(Vector3 position)
    {
        return GetBlockData(position).Block;
    }

    /// <summary>
    /// Puts a block into a cell as it is, with no rule of its kind, and recomputes the light
    /// around it. Meshes are the renderer's, so there is nothing to rebuild at once here.
    /// </summary>
    public void SetBlockAndRecompute(BlockData blockData, Vector3i position, bool rebuildAtOnce = false)
    {
        int index;
        Chunk chunk = Locate(position.x, position.y, position.z, out index);
        if (chunk == null)
        {
            return;
        }
        chunk.Ids[index] = blockData.Id;
        chunk.Data[index] = blockData.Data;
        FileProcessor.Instance.MarkChanged(chunk);
        RecomputeLight(position, true);
        RecomputeLight(position, false);
    }

    /// <summary>
    /// Leaves air in the cell, unless its block can't be removed.
    /// </summary>
    public void RemoveBlock(Vector3i position)
    {
        Block block = GetBlock(position);
        if (block != null && !block.Unbreakable)
        {
            SetBlockAndRecompute(new BlockData((byte)BlockType.Air), position);
        }
    }

    public void SetBlockData(Vector3i position, byte data)
    {
        int index;
        Chunk chunk = Locate(position.x, position.y, position.z, out index);
        if (chunk != null)
        {
            chunk.Data[index] = data;
            FileProcessor.Instance.MarkChanged(chunk);
        }
    }

    private bool IsOpaque(byte id)
    {
        Block block = ItemSet.GetBlock(id);
        return block != null && block.Opaque;
    }

    private byte GetLight(Vector3i p, bool sky)
    {
        int index;
        Chunk chunk = Locate(p.x, p.y, p.z, out index);
        if (chunk == null)
        {
            return 0;
        }
        return sky ? chunk.SkyLight[index] : chunk.BlockLight[index];
    }

    private void SetLight(Vector3i p, bool sky, byte value)
    {
        int index;
        Chunk chunk = Locate(p.x, p.y, p.z, out index);
        (sky ? chunk.SkyLight : chunk.BlockLight)[index] = value;
        FileProcessor.Instance.MarkChanged(chunk);
    }

    /// <summary>
    /// Takes away the light that passed through the changed cell, then lets the light of the
    /// cells around it, of the sky above the world and of the cell's own block spread again.
    /// Light loses one a step, but full sky light goes straight down with no loss; no lit cell is
    /// below MinLight.
    /// </summary>
    private void RecomputeLight(Vector3i position, bool sky)
    {
        _darkQueue.Enqueue(new KeyValuePair<Vector3i, byte>(position, GetLight(position, sky)));
        SetLight(position, sky, MinLight);
        while (_darkQueue.Count > 0)
        {
            KeyValuePair<Vector3i, byte> dark = _darkQueue.Dequeue();
            foreach (Vector3i direction in Vector3i.Directions)
            {
                Vector3i next = dark.Key + direction;
                byte light = GetLight(next, sky);
                bool sameSkyColumn = sky && direction == Vector3i.Down && dark.Value == MaxLight;
                if (light > MinLight && (light < dark.Value || sameSkyColumn) && Emission(next, sky) < light)
                {
                    SetLight(next, sky, MinLight);
                    _darkQueue.Enqueue(new KeyValuePair<Vector3i, byte>(next, light));
                }
                else if (light > MinLight)
                {
                    _lightQueue.Enqueue(next);
                }
            }
        }

        BlockData cell = GetBlockData(position);
        if (sky && position.y == Chunk.Height - 1 && (cell.Block == null || !cell.Block.Opaque))
        {
            SetLight(position, true, MaxLight);
        }
        byte emission = Emission(position, sky);
        if (emission > MinLight)
        {
            SetLight(position, sky, emission);
        }
        _lightQueue.Enqueue(position);
        foreach (Vector3i direction in Vector3i.Directions)
        {
            _lightQueue.Enqueue(position + direction);
        }
        SpreadLight(sky);
    }

    private byte Emission(Vector3i position, bool sky)
    {
        Block block = sky ? null : GetBlock(position);
        return block == null ? (byte)0 : block.LightEmission;
    }

    private void SpreadLight(bool sky)
    {
        while (_lightQueue.Count > 0)
        {
            Vector3i from = _lightQueue.Dequeue();
            byte light = GetLight(from, sky);
            Block fromBlock = GetBlock(from);
            if (light <= MinLight || (fromBlock != null && fromBlock.Opaque))
            {
                continue;
            }
            foreach (Vector3i direction in Vector3i.Directions)
            {
                Vector3i next = from + direction;
                int index;
                Chunk chunk = Locate(next.x, next.y, next.z, out index);
                if (chunk == null || IsOpaque(chunk.Ids[index]))
                {
                    continue;
                }
                byte spread = sky && direction == Vector3i.Down && light == MaxLight ? MaxLight : (byte)(light - 1);
                if (spread > GetLight(next, sky))
                {
                    SetLight(next, sky, spread);
                    _lightQueue.Enqueue(next);
                }
            }
        }
    }

    /// <summary>
    /// How far along a ray the player reaches.
    /// </summary>
    private const float Reach = 8f;

    /// <summary>
    /// Walks the ray's cells (world x is the cell x negated) up to the first block whose shape it
    /// enters: that block's cell and the entered face's normal.
    /// </summary>
    private bool Pick(Ray ray, out Vector3i cell, out Vector3i normal)
    {
        // Shifted half a cell, so that a cell is the floor of the points in it.
        float[] origin = { 0.5f - ray.origin.x, ray.origin.y + 0.5f, ray.origin.z + 0.5f };
        float[] direction = { -ray.direction.x, ray.direction.y, ray.direction.z };
        int[] at = new int[3], step = new int[3];
        float[] next = new float[3], across = new float[3];
        for (var i = 0; i < 3; i++)
        {
            at[i] = Mathf.FloorToInt(origin[i]);
            step[i] = direction[i] > 0f ? 1 : -1;
            across[i] = Mathf.Abs(1f / direction[i]);
            next[i] = direction[i] == 0f ? float.PositiveInfinity : (direction[i] > 0f ? at[i] + 1 - origin[i] : origin[i] - at[i]) * across[i];
        }
        for (float distance = 0f; distance <= Reach;)
        {
            cell = new Vector3i(at[0], at[1], at[2]);
            BlockData data = GetBlockData(cell);
            float[] local = { origin[0] - at[0], origin[1] - at[1], origin[2] - at[2] };
            if (data.Block != null && data.Block.Intersect(data.Data, local, direction, out normal))
            {
                return true;
            }
            int axis = next[0] < next[1] ? (next[0] < next[2] ? 0 : 2) : (next[1] < next[2] ? 1 : 2);
            distance = next[axis];
            next[axis] += across[axis];
            at[axis] += step[axis];
        }
        cell = normal = new Vector3i();
        return false;
    }

    /// <summary>
    /// The cell in front of the face the ray strikes, and the struck cell; null for both when it
    /// strikes nothing.
    /// </summary>
    public void GetPositions(Ray ray, out Vector3i? position, out Vector3i? struckCell)
    {
        Vector3i cell, normal;
        bool hit = Pick(ray, out cell, out normal);
        position = hit ? cell + normal : (Vector3i?)null;
        struckCell = hit ? cell : (Vector3i?)null;
    }

    /// <summary>
    /// Places the stack's block in front of the struck face, or into the struck cell, as on the
    /// block below, when the struck block gives way. In survival that uses up one of the stack.
    /// </summary>
    public bool UseItem(Ray ray, ItemStack stack)
    {
        Vector3i cell, normal;
        if (!Pick(ray, out cell, out normal))
        {
            return false;
        }
        if (GetBlock(cell).Replaceable)
        {
            normal = Vector3i.Up;
        }
        else
        {
            cell += normal;
        }
        Vector3 look = Player.Rotation * Vector3.forward;
        int facing = Mathf.Abs(look.x) > Mathf.Abs(look.z) ? (look.x < 0f ? 1 : 3) : (look.z > 0f ? 2 : 0);
        if (!ItemSet.GetItem(stack.Id).Block.Place(this, cell, System.Array.IndexOf(Block.Faces, normal), facing))
        {
            return false;
        }
        if (Globals.GameType == GameType.Survival)
        {
            stack.StackSize--;
        }
        return true;
    }

    /// <summary>
    /// Uses the struck block, and says whether that did anything.
    /// </summary>
    public bool PerformActionOnBlock(Ray ray)
    {
        Vector3i cell, normal;
        if (!Pick(ray, out cell, out normal))
        {
            return false;
        }
        BlockData data = GetBlockData(cell);
        return data.Block.Use(this, cell, data.Data);
    }
}
