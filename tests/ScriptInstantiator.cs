using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Test helper that makes the scene's objects: each script on a game object of its own. With
/// wake set, the script's Awake runs at once, as the player would run it.
/// </summary>
public class ScriptInstantiator
{
    private readonly List<GameObject> _created = new List<GameObject>();

    public T InstantiateScript<T>() where T : MonoBehaviour
    {
        return InstantiateScript<T>(false);
    }

    public T InstantiateScript<T>(bool wake) where T : MonoBehaviour
    {
        var gameObject = new GameObject(typeof(T).Name);
        _created.Add(gameObject);
        var script = (T)gameObject.AddComponent(typeof(T));
        MethodInfo awake = typeof(T).GetMethod("Awake", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        if (wake && awake != null)
        {
            awake.Invoke(script, null);
        }
        return script;
    }

    /// <summary>
    /// Destroys every object made here, in the order they were made.
    /// </summary>
    public void CleanUp()
    {
        foreach (GameObject gameObject in _created)
        {
            Object.DestroyImmediate(gameObject);
        }
        _created.Clear();
    }
}
