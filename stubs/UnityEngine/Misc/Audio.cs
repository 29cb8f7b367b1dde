// Stand-in for the Unity engine (AudioClip, AudioSource, AudioRolloffMode): keeps the settings; no sound is played.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public AudioRolloffMode rolloffMode;
        public float volume = 1, spatialBlend, minDistance = 1, maxDistance = 500;
        public bool loop, mute;
        [System.NonSerialized] float started = -1;

        // Playing from Play() until the clip's length has passed on scaled time, or until Stop when looping.
        public bool isPlaying => started >= 0 && clip != null && (loop || Time.time - started < clip.length);
        public void Play() => started = Time.time;
        public void Stop() => started = -1;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
    }
}
