/*
 * Exposes Unity's per-user persistent data folder as a static property.
 */
using UnityEngine;

public static class OptionsStorage
{
    public static string PersistentDataPath
    {
        get { return Application.persistentDataPath; }
    }
}
