/*
 * Asset type, made from the Create menu, that groups a jump clip, a landing clip and footstep
 * clips.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "New Footstep Collection", menuName = "Create New Footstep Collection")]
public class FootStepCollection : ScriptableObject
{
    public AudioClip jumpSound;
    public AudioClip landSound;
    public List<AudioClip> footstepSounds = new List<AudioClip>();
}
