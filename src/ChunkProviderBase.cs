/// <summary>
/// Where the map's chunks come from.
/// </summary>
public abstract class ChunkProviderBase
{
    public abstract Chunk GetChunk(Vector2i position);
}
