// Stand-in for UnityEngine.WaitForSeconds (see README.md): counted in the time of the frames the
// host advances.
namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }
}
