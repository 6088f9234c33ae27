using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the map's chunks around the player from a chunk provider.
/// </summary>
public class MapOptimizer : MonoBehaviour
{
    /// <summary>
    /// How many chunks the first build reaches out from the centre's chunk.
    /// </summary>
    public const int BuildRadius = 2;

    private Map _map;

    public event Action InitialBuildCompleted;

    private void Awake()
    {
        _map = Entity.Map;
    }

    /// <summary>
    /// Builds every chunk within BuildRadius of the centre, a point of the world, and inside the
    /// bounds, given in chunks, before it returns.
    /// </summary>
    public void Init(ChunkProviderBase provider, int seed, Vector3 centre, Bounds2i bounds)
    {
        int centreX = Mathf.FloorToInt(-centre.x + 0.5f) >> 4;
        int centreZ = Mathf.FloorToInt(centre.z + 0.5f) >> 4;
        int side = BuildRadius * 2 + 1;
        for (var i = 0; i < side * side; i++)
        {
            var position = new Vector2i(centreX - BuildRadius + i % side, centreZ - BuildRadius + i / side);
            if (bounds.Contains(position.x, position.z) && !_map.HasChunk(position))
            {
                _map.AddChunk(provider.GetChunk(position));
            }
            Action completed = i == side * side - 1 ? RaiseInitialBuildCompleted : (Action)null;
            if (ProgressBar.Instance != null)
            {
                ProgressBar.Instance.SetProgress((i + 1) * 100 / (side * side), completed);
            }
            else if (completed != null)
            {
                completed();
            }
        }
    }

    private void RaiseInitialBuildCompleted()
    {
        Debug.Log("Map built: " + _map.Count() + " chunks");
        if (InitialBuildCompleted != null)
        {
            InitialBuildCompleted();
        }
    }
}
