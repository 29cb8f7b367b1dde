/*
 * Shows the death overlay and restores the level when the overlay closes. ShowDeathScrren marks
 * the player dead and fades the panel in; CloseScreen hides it and resets the player and every
 * other health controller. End loads the Subtitles scene.
 */
using UnityEngine;

public class DeathScreen : MonoBehaviour
{
    public static DeathScreen Instance;
    [SerializeField]
    private GameObject parent;
    private void Awake()
    {
        Instance = this;
    }
    public void ShowDeathScrren()
    {
        // The active-panel check keeps repeated death calls from replaying the sound and
        // restarting the fade, which goes from alpha 0 to 1 over one second.
        if (!parent.activeSelf)
        {
            PlayerMovement.Instance.GetComponent<AbilityController>().IsDead = true;
            GetComponent<CanvasGroup>().alpha = 0;
            parent.SetActive(true);
            Sounds.PlaySound(Sounds.Sound.PlayerDeath);
            GetComponent<CanvasGroup>().LeanAlpha(1, 1);
        }
    }
    private void ResetPlayer()
    {
        PlayerMovement.Instance.GetComponent<Animator>().SetTrigger("OffDead");
        SaveManager.Instance.BackToCheckpoint();
        PlayerMovement.Instance.GetComponent<AbilityController>().CanMove = true;
        PlayerMovement.Instance.GetComponent<AbilityController>().CanChargeAtack = true;
        PlayerMovement.Instance.GetComponent<AbilityController>().IsDead = false;
        PlayerMovement.Instance.GetComponent<HealtController>().ResetHealt();
        // Enemies get ResetHealt(true), while the player gets the default overload above.
        foreach (HealtController healthController in FindObjectsOfType<HealtController>())
        {
            if (healthController != PlayerMovement.Instance.GetComponent<HealtController>())
            {
                healthController.ResetHealt(true);
            }
        }
    }
    public void OpenScreen()
    {
        parent.SetActive(true);
    }
    public void CloseScreen()
    {
        parent.SetActive(false);
        ResetPlayer();
    }
    public void End()
    {
        LevelManager.Instance.LoadScene("Subtitles");
    }
}
