/*
 * A component with no members, given an object of its own.
 */
using UnityEngine;

namespace Assets.Scripts.Events.Base
{
    public class TimeController : MonoBehaviour
    {
    }
}
