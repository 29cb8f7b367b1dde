/*
 * Keeps one save state across scenes. The first instance survives scene loads, and later copies
 * destroy their GameObject. Data is binary-serialized to SaveGame.sav under persistentDataPath.
 * LoadGame resets data to defaults and reads the file if there is one. Outside the menu scene, it
 * then pushes saved values into scene objects: skill points, level, dead enemies, health,
 * checkpoint, fairy checks and texts, and unlocked abilities. Update reloads when the active scene
 * name changes (except TutorialScene), and quitting saves when saveAfterExit is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
public class SaveManager : MonoBehaviour
{
    public static SaveManager Instance;
    public Data data;
    public bool isCutScene = false;
    public bool saveAfterExit=true;
    public AudioMixerGroup master;
    [ReadOnly] public string CurrentScene;
    [ReadOnly ] public List<SpikeUp> spikesAll;
    private void Awake()
    {
        if(GetComponent<Timer>())
        {
            Destroy(GetComponent<Timer>());
        }
        if (Instance == null)
        {

            Instance = this;
            // DontDestroyOnLoad is given the component, and Unity applies it to the component's
            // whole GameObject.
            DontDestroyOnLoad(Instance); 
        }
        else
        {
            Destroy(gameObject);
        }
        LoadGame();
    }
    /// <summary>
    /// Replaces every collection with an empty one, zeroes the counters and flags, and relocks the
    /// abilities. LoadGame calls this first, so a missing or unreadable file leaves exactly these
    /// defaults.
    /// </summary>
    public void Initialize()
    {
        data.healths = new Dictionary<string, float>();
        data.unlockedAbilities = new Dictionary<string, bool>();
        data.ItemsInInventory = new List<string>();
        data.deadEnemies = new List<string>();
        data.pushableObjectsPositions = new List<string>();
        data.destroyedChecksFairy = new List<string>();
        data.writedFairyTexts  = new List<string>();
        data.spikesDestroyed = new List<string>();
        data.SanctuaryCompleted = new List<string>();
        data.fairyPosition = "";
        data.checkPoint = "";
        data.level = 0;
        data.currentFairyCheck = 0;
        data.currentFairyText = 0;
        data.currentLevelInLevelSystem = 0;
        data.currentXPInLevelSystem = 0;
        data.skillPoints = 0;
        data.witchIsCompleted = false;
        data.lifeVillagesIsCompleted = false;
        data.deathVillageIsCompleted = false;

        // FindObjectsOfTypeAll also returns loaded assets, not only scene objects, so ability
        // assets are relocked wherever they are referenced.
        foreach (AbilityItem ability in Resources.FindObjectsOfTypeAll(typeof(AbilityItem)))
        {
            ability.unlocked = false;
        }
    }

    /// <summary>
    /// Resets each registered spike whose UniqueID text is in the destroyed list. The IDs are
    /// removed only after both loops finish, because removing from data.spikesDestroyed during the
    /// inner foreach would invalidate that enumerator.
    /// </summary>
    public void ResetSpikes()
    {
        List<string> resetIds = new List<string>();
        foreach (var item in spikesAll)
        {
            foreach (string id in data.spikesDestroyed)
            {
                if(item.GetComponent<UniqueID>().ToString() == id)
                {
                    item.ResetPos();
                    resetIds.Add(id);
                }
            }
        }
        foreach (string id in resetIds)
        {
            data.spikesDestroyed.Remove(id);
        }
    }
    private void LoadGame()
    {
        // Time is frozen while saved state is applied. The null-data return, the menu returns and
        // the normal end each set timeScale back to 1.
        Time.timeScale = 0f;
        Initialize();

        try
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // The binder limits which types the formatter may create. Any other type throws, the
            // inner catch logs it, and data keeps the defaults from Initialize.
            formatter.Binder = new SaveBinder();
            // If the file is missing, the FileStream constructor throws, and the empty outer catch
            // absorbs it, so a first run continues with default data.
            FileStream stream = new FileStream(Application.persistentDataPath + "/SaveGame.sav", FileMode.Open);
            try
            {
            data = (Data)formatter.Deserialize(stream);
            }
            catch
            {
                Debug.LogError("Failed to load!");
            }
            finally
            {
                stream.Close(); 
            }
        }
        catch 
        {
        }

        if (data == null)
        {
            Time.timeScale = 1f;
            return;
        }
        Scene scene = SceneManager.GetActiveScene();
        string sceneName = scene.name.ToString();
        try
        {
            // A save written under a different Application.version shows a warning through
            // InfoGameScript, but loading continues. The catch covers scenes without that object.
            if (Application.version.ToString() != data.VersionGameSave)
            {
                FindObjectOfType<InfoGameScript>().ShowBadVersionText(data.VersionGameSave.ToString());

            }
        }
        catch { }
        scene = SceneManager.GetActiveScene();
        // The scene objects restored below are not loaded in the menu, so only the background flag
        // is cleared there. If GameManager.Instance throws, the first GameManager found is used
        // instead.
        if (scene.name.ToString() == "menu")
        {
            Time.timeScale = 1f;
            try
            {
                GameManager.Instance.playedBackground = false;
            }
            catch
            {
                FindObjectOfType<GameManager>().playedBackground = false;
                return;
            }
            return;
        }
        // The destroyed-spike list is emptied on every non-menu load, so spike IDs from the file
        // are not applied.
        data.spikesDestroyed = new List<string>();
        // The true argument includes inactive AudioSources, so every source is routed to the
        // master mixer group.
        foreach (AudioSource item in FindObjectsOfType<AudioSource>(true))
        {
            item.outputAudioMixerGroup = master;
        }
        // Each restore step has its own try, so a missing object or a failure in one step does not
        // skip the steps after it.
        try
        {
            FindObjectOfType<GameManager>().SetSkillPoints(data.skillPoints);
        }
        catch { }
        try
        {
            FindObjectOfType<LevelSystem>().SetCurrent(data.currentLevelInLevelSystem, data.currentXPInLevelSystem);
        }
        catch { }
        try
        {
            // Kills run before saved health is applied, so an enemy listed as dead that also has a
            // health entry gets KillEnemy first and SetHealt afterwards.
            foreach (UniqueID id in FindObjectsOfType<UniqueID>())
            {
                if (id.GetComponent<HealtController>())
                {
                    foreach (var deadId in data.deadEnemies)
                    {
                        if (id.ToString() == deadId)
                        {
                            id.GetComponent<HealtController>().KillEnemy();

                        }
                    }
                }
            }
        }
        catch { }
        try
        {
            foreach (UniqueID id in FindObjectsOfType<UniqueID>())
            {
                if(id.GetComponent<HealtController>())
                {
                    float health = 0;
                    if (data.healths.TryGetValue(id.ToString(), out health))
                    {
                        id.GetComponent<HealtController>().SetHealt(health);
                    }
                  
                }
                
            }
        }
        catch { }
        try
        {
            BackToCheckpoint();
        }
        catch { }
        try
        {
            // Fairy trigger objects whose IDs were recorded as used are destroyed on load.
            foreach (UniqueID id in FindObjectsOfType<UniqueID>())
            {
                if (id.GetComponent<ColliderCallNextPosOfFairy>())
                {
                    foreach (var deletedCheckId in data.destroyedChecksFairy)
                    {
                        if (id.ToString() == deletedCheckId)
                        {
                            Destroy(id.gameObject);
                        }
                    }
                }

            }
        }
        catch { }
        try
        {
            foreach (UniqueID id in FindObjectsOfType<UniqueID>())
            {
                if (id.GetComponent<TextWriter>())
                {
                    foreach (var writedTextId in data.writedFairyTexts)
                    {
                        if (id.ToString() == writedTextId)
                        {
                            id.GetComponent<TextWriter>().IsWrited();
                        }
                    }
                }

            }
        }
        catch { }

        try
        {
            // This only ever sets abilities to unlocked; entries stored as false keep the locked
            // state Initialize gave them.
            foreach (AbilityItem ability in Resources.FindObjectsOfTypeAll(typeof(AbilityItem)))
            {
                bool unlocked = false;
                if (data.unlockedAbilities.TryGetValue(ability.Id, out unlocked))
                {
                    if (unlocked)
                    {
                        ability.unlocked = true;
                    }
                }
            }
        }
        catch { }
        Time.timeScale = 1f;
        // This expects GameManager.Instance to be set by this point, after timeScale has already
        // been restored.
        GameManager.Instance.playedBackground = false;
    }

    /// <summary>
    /// Moves the player to the Checkpoint whose UniqueID text equals data.checkPoint. Vector3.zero
    /// stands for "not found", so no teleport happens when no ID matches or when the matching
    /// checkpoint sits exactly at the origin.
    /// </summary>
    public void BackToCheckpoint()
    {
        Debug.Log("teleport");
        Vector3 checkpointPosition = Vector3.zero;
        foreach (UniqueID id in FindObjectsOfType<UniqueID>())
        {
            if (id.GetComponent<Checkpoint>())
            {
                if (id.ToString() == data.checkPoint)
                {
                    checkpointPosition = id.transform.position;
                }
            }
        }
        if (checkpointPosition == Vector3.zero)
        {
            return;
        }
        FindObjectOfType<PlayerMovement>().transform.position = checkpointPosition;
    }
    private void Update()
    {
        // Takes the static reference back if it has been cleared.
        if (Instance == null)
        {
            Instance = this;
        }
        // When the active scene name differs from the last recorded one, the save is reloaded into
        // the new scene (except TutorialScene). The name is recorded either way, so this runs once
        // per change.
        if(CurrentScene != SceneManager.GetActiveScene().name.ToString())
        {


            if (SceneManager.GetActiveScene().name.ToString() != "TutorialScene")
            {
                LoadGame();
            }
            CurrentScene = SceneManager.GetActiveScene().name.ToString();
        }
    }
    /// <summary>
    /// Stamps the current Application.version for LoadGame to compare later. FileMode.Create
    /// overwrites any earlier file.
    /// </summary>
    private void SaveGame()
    {
        Time.timeScale = 1f;
        Instance.data.VersionGameSave = Application.version.ToString();
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = new FileStream(Application.persistentDataPath + "/SaveGame.sav", FileMode.Create);
        try
        {
            formatter.Serialize(stream, data);
        }
        catch
        {
            UnityEngine.Debug.LogError("Failed to save!");
        }
        finally
        {
            stream.Close(); // closes the stream, regardless if it fails or successeds
        }
    }

    public void Save()
    {
        SaveGame();
    }
    public void Load()
    {
        LoadGame();
    }
    /// <summary>
    /// File.Delete does not throw for a missing file, and other failures are only logged; in every
    /// case data is reset to defaults.
    /// </summary>
    public void DeleteGame()
    {
        try
        {
            File.Delete(Application.persistentDataPath + "/SaveGame.sav");
        }

        catch
        {
            Debug.LogError("Failed to remove!");
        }
        Initialize();
    }

    /// <summary>
    /// If saveAfterExit is off, changes made since the last Save call are not written on quit.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (saveAfterExit)
        {
            SaveGame();
        }
    }

    /// <summary>
    /// Lets the formatter build only the types a save holds, so a replaced save file cannot make it
    /// create anything else.
    /// </summary>
    private class SaveBinder : SerializationBinder
    {
        /// <summary>
        /// Lists Data, the collection and entry types it holds, and the string comparer a
        /// Dictionary&lt;string, T&gt; serializes with. That comparer type is internal, so it is
        /// looked up by name in the assembly that defines EqualityComparer&lt;string&gt;.
        /// </summary>
        static readonly Type[] saved = { typeof(Data), typeof(List<string>), typeof(Dictionary<string, float>), typeof(Dictionary<string, bool>),
            typeof(KeyValuePair<string, float>), typeof(KeyValuePair<string, bool>),
            typeof(EqualityComparer<string>).Assembly.GetType("System.Collections.Generic.GenericEqualityComparer`1").MakeGenericType(typeof(string)) };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // Type.GetType returns null for an unknown name, and null is not in the list, so
            // unknown names also throw.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (!saved.Contains(type)) throw new SerializationException("Unexpected type in the save: " + typeName);
            return type;
        }
    }
}
