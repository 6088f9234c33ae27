/// <summary>
/// A texture atlas of block and item pictures; drawing is the engine's part.
/// </summary>
public class Atlas
{
}
