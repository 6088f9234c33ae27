/// <summary>
/// Ids of the blocks and items the code names.
/// </summary>
public enum BlockType
{
    Air = 0,
    Stone = 1,
    Dirt = 2,
    Bedrock = 7,
    Water = 8,
    TallGrass = 31,
    Torch = 90,
    WoodenDoor = 123,
    Bed = 125
}
