/*
 * Keeps one persistent sound manager across scene loads, holding the clip table, the mixer group
 * and the map from each sound to the AudioSource that last played it. The static Sounds helper
 * reads these fields and fills the map. The manager also fades a tracked sound out over one second
 * and then destroys its object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

  
// Manager zajišćujici zvuky ve scéně.
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public SoundAudioClip[] SoundAudioClips;
    public AudioMixerGroup mixer;
    public Dictionary<Sounds.Sound, AudioSource> audioPlay;

    // Zastavení zvuku plynule, proti trzání.
    public void StopSoundEffect(Sounds.Sound sound)
    {
        // The fade is a coroutine, so it has to run on this MonoBehaviour; the static Sounds
        // helper cannot start it itself.
        StartCoroutine(StopSoundEffectIE(sound));
    }
    /// <summary>
    /// Lowers the volume by 0.1 ten times at 0.1 second intervals, which reaches silence from any
    /// volume up to 1 over about one second, and then destroys the source's GameObject.
    /// </summary>
    public IEnumerator StopSoundEffectIE(Sounds.Sound sound)
    {
        
        if (Instance.audioPlay.TryGetValue(sound, out AudioSource aud))
        {
            
            for (int i = 0; i < 10; i++)
            {
                // The source may be destroyed during the fade, for example by its own delayed
                // Destroy when the clip ends, and touching it then throws; the catch lets the loop
                // keep going.
                try
                {
                    aud.volume -= 0.1f;
                }
                catch
                {

                }
                yield return new WaitForSeconds(0.1f);
            }
            // A newer source of the same sound, played during the fade, keeps its entry.
            if (Instance.audioPlay.TryGetValue(sound, out AudioSource current) && current == aud) Instance.audioPlay.Remove(sound);
            try
            {
                Destroy(aud.gameObject);
            }
            catch
            {

            }
        }
    }

    /// <summary>
    /// Instance must be set before Sounds.Initialize runs, because Initialize writes the audioPlay
    /// map through SoundManager.Instance. Any later duplicate destroys its own GameObject.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            Sounds.Initialize();
            DontDestroyOnLoad(Instance);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    private void Update()
    {
        // Re-adopts this object as Instance if the static reference has been cleared while this
        // object still exists.
        if(Instance == null)
        {
            Instance = this;
        }
    }
}
