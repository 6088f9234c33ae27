using System;
using UnityEngine;

/// <summary>
/// The bar that shows how far the world is built.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    public static ProgressBar Instance { get; private set; }

    public int Progress { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public static void SetTestInstance(ProgressBar bar)
    {
        Instance = bar;
    }

    /// <summary>
    /// Shows the percentage; when it is full, the bar calls completed.
    /// </summary>
    public virtual void SetProgress(int progress, Action completed)
    {
        Progress = progress;
        if (progress >= 100 && completed != null)
        {
            completed();
        }
    }
}
