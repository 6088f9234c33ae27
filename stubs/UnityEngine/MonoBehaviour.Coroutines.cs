// Stand-in for UnityEngine.MonoBehaviour's coroutines (see README.md): FrameLoop resumes them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class MonoBehaviour
    {
        /// <summary>
        /// Each waiting routine with the time from which it may resume.
        /// </summary>
        private readonly Dictionary<IEnumerator, float> _coroutines = new Dictionary<IEnumerator, float>();

        /// <summary>
        /// As in Unity, the routine runs at once up to its first yield.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Resume(routine);
        }

        internal void StepCoroutines()
        {
            foreach (KeyValuePair<IEnumerator, float> coroutine in _coroutines.ToArray())
            {
                if (Time.time >= coroutine.Value)
                {
                    Resume(coroutine.Key);
                }
            }
        }

        private void Resume(IEnumerator routine)
        {
            _coroutines.Remove(routine);
            if (routine.MoveNext())
            {
                // Anything but WaitForSeconds waits for the next frame.
                var wait = routine.Current as WaitForSeconds;
                _coroutines[routine] = wait != null ? Time.time + wait.Seconds : Time.time;
            }
        }
    }
}
