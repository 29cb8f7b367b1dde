// Stand-in for the Unity engine (UnityEngine.Playables): a timeline that plays for its duration on scaled time.
namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public class PlayableDirector : Behaviour
    {
        public double duration;
        [System.NonSerialized] float started = -1;

        public PlayState state => started >= 0 && Time.time - started < duration ? PlayState.Playing : PlayState.Paused;
        public void Play() => started = Time.time;
        public void Stop() => started = -1;
    }
}
