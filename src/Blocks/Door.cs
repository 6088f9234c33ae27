namespace Assets.Scripts.Blocks
{
    /// <summary>
    /// A door: two cells high on an opaque block. Its data is the facing, plus 4 while open and 8 in
    /// the upper half.
    /// </summary>
    public class Door : Block
    {
        public override bool Place(Map map, Vector3i position, int face, int facing)
        {
            return Carries(map, position + Vector3i.Down) && PlacePair(map, position, position + Vector3i.Up, facing);
        }

        /// <summary>
        /// Each half goes with the block under it, the lower half with the upper one too.
        /// </summary>
        public override bool RestsOn(byte data, Vector3i position, Vector3i other)
        {
            return other == position + Vector3i.Down || data < 8 && other == position + Vector3i.Up;
        }

        /// <summary>
        /// Opens or closes both halves.
        /// </summary>
        public override bool Use(Map map, Vector3i position, byte data)
        {
            Vector3i lower = data < 8 ? position : position + Vector3i.Down;
            map.SetBlockData(lower, (byte)(map.GetBlockData(lower).Data ^ 4));
            map.SetBlockData(lower + Vector3i.Up, (byte)(map.GetBlockData(lower + Vector3i.Up).Data ^ 4));
            return true;
        }

        /// <summary>
        /// Closed, the panel lies on the side the placer stood on; open, it has turned a quarter.
        /// </summary>
        protected override Vector3i ShapeFace(byte data)
        {
            return Facings[(data + (data >> 2 & 1)) & 3];
        }
    }
}
