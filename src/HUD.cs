/*
 * A component with no members, given an object of its own.
 */
using UnityEngine;

public class HUD : MonoBehaviour
{
}
