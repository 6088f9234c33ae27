/*
 * Declares a behaviour that adds nothing to MonoBehaviour.
 */
using UnityEngine;

public class ThreadProcessor : MonoBehaviour
{
}
