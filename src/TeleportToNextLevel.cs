/*
 * When the player comes within the given radius, advances the saved level, clears the checkpoint
 * and all fairy progress, saves, and loads the next scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// Teleport na novou scenu a save hry.
public class TeleportToNextLevel : MonoBehaviour
{
    [SerializeField] string nextLevelName;
    [SerializeField] float distancne;
    

    bool complete;
   
    Transform player;

    private void Start()
    {
        // Caches the player transform once, so PlayerMovement.Instance must exist by the time this
        // Start runs.
        player = PlayerMovement.Instance.transform;
    }

    private void Update()
    {
        if (Vector2.Distance(transform.position,player.position) <= distancne)
        {
            if (!complete)
            {
                // complete is set first, so the save and the scene load run only once, even if the
                // player stays in range for the frames before the new scene replaces this one.
                complete = true;
                SaveManager.Instance.data.level += 1;
                SaveManager.Instance.data.checkPoint = "";
                SaveManager.Instance.data.destroyedChecksFairy = new List<string>();
                SaveManager.Instance.data.writedFairyTexts = new List<string>();
                SaveManager.Instance.data.currentFairyCheck = -1;
                SaveManager.Instance.data.currentFairyText = 0;
                SaveManager.Instance.data.fairyPosition = "";
                // Saving happens before the load, so the new level starts from the updated data.
                SaveManager.Instance.Save();
              
                LevelManager.Instance.LoadScene(nextLevelName);
            }
        }
    }
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, distancne);
    }
}
