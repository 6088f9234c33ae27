namespace Assets.Scripts.Blocks
{
    /// <summary>
    /// A bed: the aimed cell and the next one the placer's way, both on opaque blocks. Its data is
    /// the facing, plus 8 in the far cell. It stays when the blocks under it go.
    /// </summary>
    public class Bed : Block
    {
        public override bool Place(Map map, Vector3i position, int face, int facing)
        {
            Vector3i far = position + Facings[facing];
            return Carries(map, position + Vector3i.Down) && Carries(map, far + Vector3i.Down) && PlacePair(map, position, far, facing);
        }

        /// <summary>
        /// Each half goes with the other.
        /// </summary>
        public override bool RestsOn(byte data, Vector3i position, Vector3i other)
        {
            Vector3i facing = Facings[data & 3];
            return other == (data < 8 ? position + facing : position - facing);
        }
    }
}
