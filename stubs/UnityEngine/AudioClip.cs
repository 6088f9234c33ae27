// Stand-in for UnityEngine.AudioClip (see README.md): a sound by name, with no samples.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
