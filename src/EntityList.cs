using System;
using UnityEngine;

/// <summary>
/// The scene's creatures and the prefabs they are made from.
/// </summary>
public class EntityList : MonoBehaviour
{
    [Serializable]
    public class MobPrefabsContainer
    {
        public Mob[] Creatures = new Mob[0];
    }

    public static EntityList Instance { get; private set; }

    public MobPrefabsContainer MobPrefabs;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Makes a creature of the given type from the prefab at the index, at a point of the
    /// world; null where there is no such prefab.
    /// </summary>
    public Mob SpawnMob(CreatureType type, int index, Vector3 position)
    {
        Mob[] prefabs = MobPrefabs.Creatures;
        if (index >= prefabs.Length)
        {
            return null;
        }
        var mob = ((GameObject)Instantiate(prefabs[index].gameObject)).GetComponent<Mob>();
        mob.transform.position = position;
        return mob;
    }
}
