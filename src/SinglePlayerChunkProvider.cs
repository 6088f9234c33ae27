using Assets.Scripts.Tools.FileProcessing;

/// <summary>
/// A chunk comes from the save when it holds one, else from the generator.
/// </summary>
public class SinglePlayerChunkProvider : ChunkProviderBase
{
    private readonly MapGenerator _mapGenerator;
    private readonly FileProcessor _fileProcessor;

    public SinglePlayerChunkProvider(MapGenerator mapGenerator, FileProcessor fileProcessor)
    {
        _mapGenerator = mapGenerator;
        _fileProcessor = fileProcessor;
    }

    public override Chunk GetChunk(Vector2i position)
    {
        return _fileProcessor.LoadChunk(position) ?? _mapGenerator.Generate(position);
    }
}
