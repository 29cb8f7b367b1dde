using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// Represents an ability item that can be created and customized in the Unity editor.
/// </summary>
[System.Serializable]
[CreateAssetMenu(fileName = "AbilityItem", menuName = "Item/Create New Ability Item")]
public class AbilityItem : BaseScriptableObject
{
    // Name of the ability.
    public string nameOfAbility;

    // Description of the ability.
    [TextArea]
    public string destriptionOfAbility;

    // Icon of the ability.
    public Sprite iconOfAbility;

    // Video clip of the ability.
    public VideoClip videoOfAbility;

    // Whether the ability is unlocked.
    public bool unlocked;

    // Price of the ability.
    public int price;
}
