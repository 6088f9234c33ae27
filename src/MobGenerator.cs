using System;
using UnityEngine;

/// <summary>
/// Puts creatures into a newly generated part of the world.
/// </summary>
public class MobGenerator
{
    private readonly Random _random;

    public MobGenerator(int seed)
    {
        _random = new Random(seed);
    }

    protected MobGenerator() : this(0)
    {
    }

    /// <summary>
    /// One creature on each spot, of a prefab picked at random, as far as the entity list has
    /// prefabs for the type.
    /// </summary>
    public virtual void Decorate(Vector3i[] spots, Brick[] ground, CreatureType type)
    {
        int count = EntityList.Instance.MobPrefabs.Creatures.Length;
        foreach (Vector3i spot in spots)
        {
            if (count > 0)
            {
                EntityList.Instance.SpawnMob(type, _random.Next(count), new Vector3(-spot.x, spot.y, spot.z));
            }
        }
    }
}
