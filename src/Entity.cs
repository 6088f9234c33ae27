using UnityEngine;

/// <summary>
/// Something that lives in the map: the player or a creature.
/// </summary>
public class Entity : MonoBehaviour
{
    /// <summary>
    /// The map every entity lives in.
    /// </summary>
    public static Map Map;

    protected virtual void Awake()
    {
    }
}
