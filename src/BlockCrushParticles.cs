using UnityEngine;

/// <summary>
/// The bits of a dug block that fly off it.
/// </summary>
public class BlockCrushParticles : MonoBehaviour
{
    public static BlockCrushParticles Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows count bits of the item's picture at the cell; drawing them is the renderer's part.
    /// </summary>
    public virtual void ShowCrushParticles(Vector3i position, Item item, int count)
    {
    }
}
