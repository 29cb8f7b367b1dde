/*
 * Scrolls the end credits upward and lets the player leave to the menu with E, which also deletes
 * the save.
 */
using TMPro;
using UnityEngine;

// Pohyb s textem pri konci hry. Control scéna titry na konci
public class SubtitlesController : MonoBehaviour
{
    [SerializeField] private float speed;
    [SerializeField] private GameObject parent;
    [SerializeField] private Transform endPos;
    public bool start;
    private void Update()
    {
        if (start)
        {
            // The game timer is stopped and saved on every frame of the scroll, but
            // Timer.StopTimer writes only on the first call.
            Timer.Instance.StopTimer();
            // Moves up by speed units per second and stops once the parent reaches the height of
            // endPos.
            parent.transform.position = new Vector2(parent.transform.position.x, parent.transform.position.y + speed * Time.deltaTime);
            if (parent.transform.position.y >= endPos.position.y)
            {
                start = false;
            }
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            LevelManager.Instance.LoadScene("menu");
            SaveManager.Instance.DeleteGame();
        }
    }
}
