using UnityEngine;

/// <summary>
/// Turns the user's input into the player's moves while it is enabled.
/// </summary>
public class PlayerInput : MonoBehaviour
{
    public virtual bool Enabled { get; set; }
}
