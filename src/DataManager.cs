/*
 * Describes the shape of a saved game: the Data class groups inventory entries, destroyed or
 * completed world objects, progression counters, the checkpoint and the completion flags of story
 * areas, while DataManager itself has no behaviour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DataManager : MonoBehaviour
{
    void Start()
    {

    }
    void Update()
    {
        
    }
}
/// <summary>
/// Positions and identifiers are stored as strings, and health and ability state are keyed by
/// string in the two dictionaries.
/// </summary>
[System.Serializable]
public class Data
{
    public string VersionGameSave;
    [ReadOnly]
    public List<string> ItemsInInventory;
    [ReadOnly]
    public List<string> deadEnemies;
    [ReadOnly]
    public List<string> pushableObjectsPositions;
    [ReadOnly]
    public List<string> destroyedChecksFairy;
    [ReadOnly]
    public List<string> writedFairyTexts;
    [ReadOnly]
    public List<string> spikesDestroyed;
    [ReadOnly]
    public List<string> SanctuaryCompleted;
    [ReadOnly]
    public int currentFairyCheck;
    [ReadOnly]
    public int currentFairyText;
    [ReadOnly]
    public int currentLevelInLevelSystem;
    [ReadOnly]
    public int currentXPInLevelSystem;
    [ReadOnly]
    public int skillPoints;
    [ReadOnly]
    public string fairyPosition;
    [ReadOnly]
    public string checkPoint;
    public int level;

    public Dictionary<string, float> healths;
    public Dictionary<string, bool> unlockedAbilities;
    [ReadOnly]
    public bool witchIsCompleted;
    [ReadOnly]
    public bool deathVillageIsCompleted;
    [ReadOnly]
    public bool lifeVillagesIsCompleted;
}
