namespace Assets.Scripts.Tools.Geom
{
    /// <summary>
    /// Values over a rectangle of columns with half-open bounds, which Resize moves; cells that
    /// stay inside keep their values.
    /// </summary>
    public class Grid<T>
    {
        private T[,] _cells;

        public Grid(Vector2i min, Vector2i max)
        {
            MinX = min.x;
            MinZ = min.z;
            MaxX = max.x;
            MaxZ = max.z;
            _cells = new T[MaxX - MinX, MaxZ - MinZ];
        }

        public int MinX { get; private set; }
        public int MinZ { get; private set; }
        public int MaxX { get; private set; }
        public int MaxZ { get; private set; }

        public bool Contains(int x, int z)
        {
            return x >= MinX && x < MaxX && z >= MinZ && z < MaxZ;
        }

        public void Set(T value, int x, int z)
        {
            _cells[x - MinX, z - MinZ] = value;
        }

        /// <summary>
        /// A cell outside the bounds holds the default value.
        /// </summary>
        public T Get(int x, int z)
        {
            return Contains(x, z) ? _cells[x - MinX, z - MinZ] : default(T);
        }

        public void Resize(Bounds2i bounds)
        {
            var cells = new T[bounds.Max.x - bounds.Min.x, bounds.Max.z - bounds.Min.z];
            for (var x = bounds.Min.x; x < bounds.Max.x; x++)
            {
                for (var z = bounds.Min.z; z < bounds.Max.z; z++)
                {
                    cells[x - bounds.Min.x, z - bounds.Min.z] = Get(x, z);
                }
            }
            _cells = cells;
            MinX = bounds.Min.x;
            MinZ = bounds.Min.z;
            MaxX = bounds.Max.x;
            MaxZ = bounds.Max.z;
        }
    }
}
