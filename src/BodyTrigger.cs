/*
 * A component with no members, added beside the player's Rigidbody.
 */
using UnityEngine;

public class BodyTrigger : MonoBehaviour
{
}
