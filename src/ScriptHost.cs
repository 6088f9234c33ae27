using UnityEngine;

/// <summary>
/// The one scene object that outlives the others' set-ups.
/// </summary>
public class ScriptHost : MonoBehaviour
{
    public static ScriptHost Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }
}
