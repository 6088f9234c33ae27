/*
 * Saves and loads one chunk in a fixed order: the version and platform from Init, then the ids,
 * data, sky light and block light arrays of 32768 bytes each (16 × 16 × 128). Init must run before
 * Write.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// The save's plain binary chunk format: the game's version and platform, then the cells' ids,
/// data and light.
/// </summary>
public class ChunkProcessor : MonoBehaviour
{
    private VersionPlatform _versionPlatform;

    public void Init(VersionPlatform versionPlatform)
    {
        _versionPlatform = versionPlatform;
    }

    public void Write(BinaryWriter writer, Chunk chunk)
    {
        writer.Write(_versionPlatform.Version);
        writer.Write(_versionPlatform.Platform);
        writer.Write(chunk.Ids);
        writer.Write(chunk.Data);
        writer.Write(chunk.SkyLight);
        writer.Write(chunk.BlockLight);
    }

    public Chunk Read(BinaryReader reader, Vector2i position)
    {
        var chunk = new Chunk(position);
        // Version and platform are read and dropped, so they do not change how the cells load.
        reader.ReadString();
        reader.ReadString();
        reader.Read(chunk.Ids, 0, chunk.Ids.Length);
        reader.Read(chunk.Data, 0, chunk.Data.Length);
        reader.Read(chunk.SkyLight, 0, chunk.SkyLight.Length);
        reader.Read(chunk.BlockLight, 0, chunk.BlockLight.Length);
        return chunk;
    }
}
