// Not part of Unity's API: the stand-in's hook by which the host (a test or the example program)
// advances one frame, as the player's loop would (see README.md).
using System.Linq;

namespace UnityEngine
{
    public static class FrameLoop
    {
        /// <summary>
        /// Moves Time.time on by deltaTime, calls Update on the live, enabled scripts, then resumes
        /// the coroutines that are due.
        /// </summary>
        public static void Advance(float deltaTime)
        {
            Time.time += deltaTime;
            MonoBehaviour[] scripts = GameObject.All.SelectMany(go => go.Components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour script in scripts)
            {
                if (script.enabled && !script.IsDestroyed)
                {
                    Object.Invoke(script, "Update");
                }
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (!script.IsDestroyed)
                {
                    script.StepCoroutines();
                }
            }
        }
    }
}
