// Stand-in for UnityEngine.AudioSource (see README.md): this machine plays nothing, so the source
// only keeps what it was asked to play.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }
}
