/// <summary>
/// A kind of particle effect, as the scene's assets give it.
/// </summary>
public class ParticleType : UnityEngine.Object
{
}
