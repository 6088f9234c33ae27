// Stand-in for NGUI's UIRoot, the root of the interface (see README.md).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
