using System.Collections.Generic;
using Assets.Scripts.Tools.FileProcessing;
using UnityEngine;

/// <summary>
/// The chunks changed since the last save; they are written when the scene closes.
/// </summary>
public class SavedChunks : MonoBehaviour
{
    private readonly HashSet<Chunk> _changed = new HashSet<Chunk>();

    public void Add(Chunk chunk)
    {
        _changed.Add(chunk);
    }

    private void OnDestroy()
    {
        foreach (Chunk chunk in _changed)
        {
            FileProcessor.Instance.SaveChunk(chunk);
        }
        _changed.Clear();
    }
}
