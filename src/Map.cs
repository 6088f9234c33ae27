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
            return new BlockData(0, 0, MaxLight, MinLight);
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
            SetBlockAndRecompute(new BlockData(0), position);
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

    // PENDING (block rules): picking, placing and acting are written by the block-rules work.
    public void GetPositions(Ray ray, out Vector3i? position, out Vector3i? second)
    {
        throw new System.NotImplementedException();
    }

    public bool UseItem(Ray ray, ItemStack stack)
    {
        throw new System.NotImplementedException();
    }

    public bool PerformActionOnBlock(Ray ray)
    {
        throw new System.NotImplementedException();
    }
}
