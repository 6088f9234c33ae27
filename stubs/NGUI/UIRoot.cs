// Stand-in for NGUI's UIRoot, the root of the interface (see README.md).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    /// <summary>
    /// The interface's height in NGUI units, which spans the screen's height.
    /// </summary>
    public int height;
}
