// Stand-in for the Unity engine (UnityEngine.Coroutine, WaitForSeconds, WaitForSecondsRealtime, WaitForEndOfFrame): run by Engine.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour mb;
        internal IEnumerator e;
        internal Coroutine child;
        internal double until;
        internal bool done, real, eof;
        internal int frame;
    }

    // Scaled time.
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // Unscaled time (the host's frames, not the wall clock).
    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public sealed class WaitForEndOfFrame { }
}
