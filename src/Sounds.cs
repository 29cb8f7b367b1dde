/*
 * Plays game sounds by enum key, looking up each clip and its volume in the SoundManager's
 * inspector table and routing every source to its mixer group. Positioned, following and detached
 * plays each create a temporary GameObject with its own AudioSource. They record it in the
 * manager's audioPlay map under its sound, so StopSound and StopSoundWithEffect can find the most
 * recent one, and they usually schedule its destruction just after the clip ends. Background
 * music, fight music and position-less one-shots reuse lazily created shared sources instead.
 * Initialize, called from SoundManager.Awake, must run before any play, and CanPlaySound throttles
 * PlayerMove.
 */
using System.Collections.Generic;
using UnityEngine;

// Statický script, ktery vykonava vsechny operace se zvuky.
public static class Sounds 
{
    /// <summary>
    /// Unity serializes enum fields such as SoundAudioClip.sound as their integer values, so
    /// inserting a member in the middle would shift the values after it and remap clips already
    /// assigned in the inspector.
    /// </summary>
    public enum Sound
    {
        PlayerMove,
        PlayerAttack1,
        PlayerChargeAttack,
        PlayerJump,
        EnemyHit,
        EnemyDie,
        Dash,
        Blink,
        PlayerChargeShoot,
        BulletDestroy,
        ButtonHover,
        ButtonClick,
        PlayerAttack2,
        PlayerAttack3,
        PlayerDeath,
        BackgroundSoundFirstBossFight,
        BackgroundSoundForest,
        BackgroundSoundCave,
        BackgroundSoundMenu,
        BackgroundSoundDeathVillage,
        BackgroundSoundLifeVillage,
        BackgroundSoundCity,
        BackgroundSoundLastBossFight,
        CheckpointActivation,
        BackgroundSoundFirstBossFightLife,
        FallingRocks,
        Oltar,
        Slza,
        Fairy,
        BackgroundSoundSubtitles,
        Lasers,
        Shield,
        SwordHit,
        SpiderHit,
        JumpHit,
        ShootHit,
        AddAbilityCharging,
        AddAbilityCharged,
        DeadSoundEnemy,
        SpiderDashGrowl,
        SpiderDashAttack, 
        SpiderDashHit, 
        SlideWall,
        DoubleJumpSound,
        TripleJumpSound,
        LifeBossSword,
        LifeBossPierce,
        KrapnikBreak,
        KrapnikHit,
        WitchDisolve,
        CollectXP,
        SkeletonBlato,
        SkeletonHit,
        WaterSplash,
        MainBossDash,
        MainBossHit,
        MainBossAxe,
        MainBossBullet,
        SlimeKnock,
    }


    /// <summary>
    /// Holds the last Time.time at which a throttled sound played; only PlayerMove is seeded and
    /// read.
    /// </summary>
    private static Dictionary<Sound, float> soundTimerDictionary;
    /// <summary>
    /// These shared sources are created on first use and then reused: one for position-less
    /// one-shots, one for looping background music and one for looping fight music.
    /// </summary>
    private static GameObject oneShotGameObject;
    private static GameObject oneShotGameObjectBackground;
    private static GameObject oneShotGameObjectFightBackground;
    private static AudioSource oneShotAudioSource;
    private static AudioSource oneShotAudioSourceBackground;
    private static AudioSource oneShotAudioSourceFightBackground;

    // Inciaizace slovníku zvuků
    public static void Initialize()
    {
        // Both maps are replaced here, so sources tracked before a re-initialization drop out of
        // audioPlay and StopSound no longer reaches them. PlayerMove is seeded with 0 so its first
        // play passes the throttle once Time.time exceeds 0.5.
        soundTimerDictionary = new Dictionary<Sound, float>();
        SoundManager.Instance.audioPlay = new Dictionary<Sound, AudioSource>();
        soundTimerDictionary[Sound.PlayerMove] = 0f;
    }


    // Prehrani zvuku v danem míste.
    public static void PlaySound(Sound sound, Vector3 position)
    {
        if (CanPlaySound(sound))
        {
            // Creates a fully 3D source at the given point, with linear rolloff from full volume
            // at the source to silence 10 units away.
            GameObject soundGameObject = new GameObject("Sound");
            soundGameObject.transform.position = position;
            AudioSource audioSource = soundGameObject.AddComponent<AudioSource>();

            audioSource.outputAudioMixerGroup = SoundManager.Instance.mixer;

            audioSource.minDistance = 0;
            audioSource.maxDistance = 10;

            audioSource.spatialBlend = 1;
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            try
            {
                // Dictionary.Add throws on a duplicate key. The catch then removes the older entry
                // and adds this source, so the map always holds the latest source for each sound.
                // The older source keeps playing and still runs its own delayed Destroy.
                SoundManager.Instance.audioPlay.Add(sound, audioSource);
            }
            catch
            {
                try
                {
                    SoundManager.Instance.audioPlay.Remove(sound);
                }
                catch
                {

                }
                try
                {
                    SoundManager.Instance.audioPlay.Add(sound, audioSource);
                }
                catch
                {

                }
            }

            audioSource.clip = GetAudioClip(sound);
            audioSource.volume = GetAudioVolume(sound);
            audioSource.Play();
            Debug.Log("Sound played " + sound.ToString());
            try
            {
                // The extra half second lets the tail of the clip finish; a 2 second clip is
                // destroyed 2.5 seconds after it starts.
                Object.Destroy(audioSource.gameObject, audioSource.clip.length + 0.5f);
            }
            catch
            {

            }
        }

    }
    /// <summary>
    /// Requires PlayBackgroundSound to have created the background source first.
    /// </summary>
    public static void StopPlayBackground()
    {
        oneShotAudioSourceBackground.Stop();
    }
    // Prehrani zvuku na pozadi
    public static void PlayBackgroundSound(Sound sound)
    {

        if (CanPlaySound(sound))
        {

            // The background object is created once and carries DontDestroyThis; later calls swap
            // the clip on the same source and restart it looping.
            if (oneShotGameObjectBackground == null)
            {
                oneShotGameObjectBackground = new GameObject("BackgroundSound");
                oneShotGameObjectBackground.AddComponent<DontDestroyThis>();
                oneShotAudioSourceBackground = oneShotGameObjectBackground.AddComponent<AudioSource>();
                
                
                    oneShotAudioSourceBackground.outputAudioMixerGroup = SoundManager.Instance.mixer;
                


            }
            try
            {
                oneShotAudioSourceBackground.mute = false;
                oneShotAudioSourceBackground.clip = GetAudioClip(sound);
                oneShotAudioSourceBackground.volume = GetAudioVolume(sound);
                oneShotAudioSourceBackground.loop = true;
                oneShotAudioSourceBackground.Play();
            }
            catch
            {

            }
            Debug.Log("Sound played " + sound.ToString());
        }
    }
    // StopPlayFghjtBackground
    public static void StopPlayFightBackground()
    {
        // This mirrors PlayBackgroundFightSound: the fight object's DontDestroyThis1 gets true and
        // the regular background's DontDestroyThis gets false, the reverse of what starting a
        // fight set. Both sources must already exist.
        oneShotAudioSourceFightBackground.GetComponent<DontDestroyThis1>().ChangeState(true);
        ResetBackgroundSound();
    }

    public static void ResetBackgroundSound()
    {
        oneShotAudioSourceBackground.GetComponent<DontDestroyThis>().ChangeState(false);
    }

    // Prehrani zvuku na pozadi pri souboji
    public static void PlayBackgroundFightSound(Sound sound)
    {

        // This runs before the throttle check and needs the regular background source to exist
        // already, so PlayBackgroundSound must have run earlier.
        oneShotAudioSourceBackground.GetComponent<DontDestroyThis>().ChangeState(true);
        if (CanPlaySound(sound))
        {

            if (oneShotGameObjectFightBackground == null)
            {
                oneShotGameObjectFightBackground = new GameObject("BackgroundSoundFight");
                oneShotGameObjectFightBackground.AddComponent<DontDestroyThis1>();
                oneShotAudioSourceFightBackground = oneShotGameObjectFightBackground.AddComponent<AudioSource>();
                oneShotAudioSourceFightBackground.outputAudioMixerGroup = SoundManager.Instance.mixer;


            }
            try
            {
                oneShotAudioSourceFightBackground.mute = false;
                oneShotAudioSourceFightBackground.clip = GetAudioClip(sound);
                oneShotAudioSourceFightBackground.volume = GetAudioVolume(sound);
                oneShotAudioSourceFightBackground.loop = true;
                oneShotAudioSourceFightBackground.Play();
                // The fight source's own state is switched only after Play has started.
                oneShotAudioSourceFightBackground.GetComponent<DontDestroyThis1>().ChangeState(false);
            }
            catch
            {

            }
            Debug.Log("Sound played " + sound.ToString());
        }
    }

    /// <summary>
    /// Source follows transformTarget through EletricalPoint, so the sound moves with it; maxDistance
    /// sets where the linear rolloff reaches zero.
    /// </summary>
    public static void PlaySound(Sound sound, Transform transformTarget, bool targeting, float maxDistance =10)
    {
        if (CanPlaySound(sound))
        {
            GameObject soundGameObject = new GameObject("SoundTrigred");
            var follower = soundGameObject.AddComponent<EletricalPoint>();
            follower.StartTargeting(transformTarget);
            // Starting at the target's position makes the first audible frame come from the right
            // place before the follower moves the object.
            soundGameObject.transform.position = transformTarget.position;


            AudioSource audioSource = soundGameObject.AddComponent<AudioSource>();
            audioSource.outputAudioMixerGroup = SoundManager.Instance.mixer;

            audioSource.minDistance = 0;
            audioSource.maxDistance = maxDistance;

            audioSource.spatialBlend = 1;
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            try
            {
                SoundManager.Instance.audioPlay.Add(sound, audioSource);
            }
            catch
            {
                try
                {
                    SoundManager.Instance.audioPlay.Remove(sound);
                }
                catch
                {

                }
                try
                {
                    SoundManager.Instance.audioPlay.Add(sound, audioSource);
                }
                catch
                {

                }
            }

            audioSource.clip = GetAudioClip(sound);
            audioSource.volume = GetAudioVolume(sound);
            audioSource.Play();
            Debug.Log("Sound played " + sound.ToString());
            try
            {
                Object.Destroy(audioSource.gameObject, audioSource.clip.length + 0.5f);
            }
            catch
            {

            }
        }
    }

    /// <summary>
    /// No position is set, so the object stays at the world origin. With is3D false the source
    /// keeps its default 2D blend and is heard equally everywhere. With afterDestroy false nothing
    /// destroys the object, so a looping sound lasts until StopSound or StopSoundWithEffect removes
    /// it, and they reach it only while it is still the map entry for its sound.
    /// </summary>
    public static void PlaySound(Sound sound, bool afterDestroy, bool loop = false, bool is3D = true)
    {
        if (CanPlaySound(sound))
        {
            GameObject soundGameObject = new GameObject("SoundDestroy");
            
            AudioSource audioSource = soundGameObject.AddComponent<AudioSource>();
            audioSource.outputAudioMixerGroup = SoundManager.Instance.mixer;
            if (is3D)
            {
                audioSource.minDistance = 0;
                audioSource.maxDistance = 10;

                audioSource.spatialBlend = 1;
                audioSource.rolloffMode = AudioRolloffMode.Linear;
            }
            audioSource.loop = loop;
            try
            {
                SoundManager.Instance.audioPlay.Add(sound, audioSource);
            }
            catch
            {
                try
                {
                    SoundManager.Instance.audioPlay.Remove(sound);
                }
                catch
                {

                }
                try
                {
                    SoundManager.Instance.audioPlay.Add(sound, audioSource);
                }
                catch
                {

                }
            }

            audioSource.clip = GetAudioClip(sound);
            audioSource.volume = GetAudioVolume(sound);
            audioSource.Play();
            Debug.Log("Sound played " + sound.ToString());
            if (afterDestroy)
            {
                try
                {
                    Object.Destroy(audioSource.gameObject, audioSource.clip.length + 0.5f);
                }
                catch
                {

                }
            }
        }
    }
    // Prehrani necoho co nepotrebuje pozici.
    public static void PlaySound(Sound sound)
    {
        


        if (CanPlaySound(sound))
        {
            
            // Unity's null check is also true for a destroyed object. This source has no
            // DontDestroyThis, so after it is destroyed (for example when its scene unloads) the
            // next call recreates it.
            if (oneShotGameObject == null)
            {
                oneShotGameObject = new GameObject("One Shot Sound");
                oneShotAudioSource = oneShotGameObject.AddComponent<AudioSource>();
                oneShotAudioSource.outputAudioMixerGroup = SoundManager.Instance.mixer;


            }
            try
            {
                oneShotAudioSource.mute = false;
                // PlayOneShot lets several clips overlap on the shared source. These plays are not
                // entered in audioPlay, so StopSound cannot stop them.
                oneShotAudioSource.PlayOneShot(GetAudioClip(sound), GetAudioVolume(sound));
            }
            catch
            {

            }
            Debug.Log("Sound played " + sound.ToString());
        }
    }

    public static void StopSoundWithEffect(Sound sound)
    {
       try
        {
            // Any exception, for example from a missing manager, is swallowed, so asking to stop
            // never interrupts the caller.
            SoundManager.Instance.StopSoundEffect(sound);
        }
        catch
        {

        }
        
    }
    public static void StopSound(Sound sound)
    {
        try
        {
            // Stops at once by destroying the tracked object, unlike the one-second fade of
            // StopSoundWithEffect.
            if (SoundManager.Instance.audioPlay.TryGetValue(sound, out AudioSource aud))
            {
                SoundManager.Instance.audioPlay.Remove(sound);
                Object.Destroy(aud.gameObject);
            }
        }catch
        {

        }
        
    }

    // Overovaci sekce
    private static bool CanPlaySound(Sound sound)
    {
        // Only PlayerMove is throttled, to one play per 0.5 seconds. With a last play at 3.0, a
        // request at 3.4 is refused; one at 3.6 passes and records 3.6. Refused requests leave the
        // stored time unchanged.
        switch (sound)
        {
            default:
                return true;
            case Sound.PlayerMove:
                if (soundTimerDictionary.ContainsKey(sound))
                {
                    float lastTimePlayed = soundTimerDictionary[sound];
                    float playerMoveTimerMax = 0.5f;
                    if (lastTimePlayed + playerMoveTimerMax < Time.time)
                    {
                        soundTimerDictionary[sound] = Time.time;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return true;
                }

        }
    }

    // Najdi si audioclip
    private static AudioClip GetAudioClip(Sound sound)
    {
        // A linear search where the first matching row wins, so a later duplicate row for the same
        // sound is ignored. If no row matches, an error is logged and null is returned.
        foreach (SoundAudioClip soundAudioClip in SoundManager.Instance.SoundAudioClips)
        {
            if (soundAudioClip.sound == sound)
            {
                return soundAudioClip.audioClip;
            }
        }
        Debug.LogError("Sound" + sound.ToString() + "not finded");
        return null;
    }
    private static float GetAudioVolume(Sound sound)
    {
        // Uses the same first-match rule as GetAudioClip, and falls back to full volume 1 when no
        // row exists.
        foreach (SoundAudioClip soundAudioClip in SoundManager.Instance.SoundAudioClips)
        {
            if (soundAudioClip.sound == sound)
            {
                return soundAudioClip.Volume;
            }
        }
        Debug.LogError("Sound" + sound.ToString() + "not finded");
        return 1;
    }


}
// Panel pro nastaveni konkretniho zvuku, pro danou akci.
[System.Serializable]
public class SoundAudioClip
{
    /// <summary>
    /// One inspector row pairing a sound key with its clip and a playback volume limited by the
    /// Range slider to 0 to 1.
    /// </summary>
    public Sounds.Sound sound;
    public AudioClip audioClip;
    [Range(0, 1)]
    public float Volume = 1;
}
