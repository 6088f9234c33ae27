using System.IO;

namespace Assets.Scripts.Tools.FileProcessing
{
    /// <summary>
    /// Reads and writes the save's chunks and level through the scene's processors.
    /// </summary>
    public class FileProcessor : FileBase
    {
        public static readonly FileProcessor Instance = new FileProcessor();

        private ChunkProcessor _chunkProcessor;
        private SavedChunks _savedChunks;

        public Level Level { get; private set; }

        public void Init(SavedGame savedGame, ChunkProcessor chunkProcessor, Level level)
        {
            Init(savedGame);
            _chunkProcessor = chunkProcessor;
            Level = level;
        }

        public void SetSavedChunks(SavedChunks savedChunks)
        {
            _savedChunks = savedChunks;
        }

        /// <summary>
        /// Keeps a changed chunk for the next save.
        /// </summary>
        public void MarkChanged(Chunk chunk)
        {
            if (_savedChunks != null)
            {
                _savedChunks.Add(chunk);
            }
        }

        private static string ChunkPath(Vector2i position)
        {
            return PathOf(string.Format("chunk_{0}_{1}.bin", position.x, position.z));
        }

        /// <summary>
        /// The saved chunk at the position; null where the save holds none.
        /// </summary>
        public Chunk LoadChunk(Vector2i position)
        {
            string path = ChunkPath(position);
            if (SavedGame == null || !File.Exists(path))
            {
                return null;
            }
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                return _chunkProcessor.Read(reader, position);
            }
        }

        public void SaveChunk(Chunk chunk)
        {
            using (var writer = new BinaryWriter(File.Create(ChunkPath(chunk.Position))))
            {
                _chunkProcessor.Write(writer, chunk);
            }
        }

        public static string LevelPath
        {
            get { return PathOf("level.bin"); }
        }
    }
}
