// Stand-in for NGUI's UIWidget, a drawn element of the interface (see README.md).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    /// <summary>
    /// In NGUI units.
    /// </summary>
    public int width;
}
