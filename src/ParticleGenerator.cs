/*
 * Holds two particle types, one for torches and one for furnaces.
 */
using UnityEngine;

public class ParticleGenerator : MonoBehaviour
{
    public ParticleType TorchParticle;
    public ParticleType FurnaceParticle;
}
