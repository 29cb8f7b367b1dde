/*
 * Toggles the ability tree panel. ShowTree opens it with a fade, closes the game menu, freezes
 * time and stops player ability movement; a second call or Escape reverses this and hides the
 * panel after the fade.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TreeManager : MonoBehaviour
{

    public static TreeManager Instance;

    [SerializeField] private GameObject parent;
    [SerializeField] private GameObject card;
    [SerializeField] private List<Image> bars;
    [SerializeField] private GameObject particle;
    public bool isOpened;

    private CanvasGroup canvasGroup;


    void Awake()
    {
        // Instance points at whichever TreeManager ran Awake last.
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        // While the panel is hidden, the card and value displays are forced off every frame.
        if (!parent.activeSelf)
        {
            AbilityCardTargetingMouse.Instance.ShowCard(false);
            AbilityCardTargetingMouse.Instance.ShowValues(false);
        }

        if (parent.activeSelf && Input.GetKeyDown(KeyCode.Escape))
        {
            ShowTree();
        }
    }

    public void ShowTree()
    {
        // During a cutscene the panel neither opens nor closes.
        if (SaveManager.Instance.isCutScene) return;

        // Runs on both open and close; after closing, Update turns the card off again once the
        // panel is inactive.
        AbilityCardTargetingMouse.Instance.ShowCard(true);

        if (!parent.activeSelf)
        {
            parent.SetActive(true);
            // Time.timeScale is set to 0 just below, so without ignoring time scale the fade in
            // would never progress.
            canvasGroup.LeanAlpha(1f, 0.3f).setIgnoreTimeScale(true);
            MenuController.Instance.CloseMenu();
            MenuController.Instance.canToMenu = false;
            Time.timeScale = 0f;
            PlayerMovement.Instance.GetComponent<AbilityController>().CanMove = false;
            isOpened = true;
        }
        else
        {
            canvasGroup.LeanAlpha(0f, 0.3f).setIgnoreTimeScale(true);
            MenuController.Instance.canToMenu = true;
            PlayerMovement.Instance.GetComponent<AbilityController>().CanMove = true;
            Time.timeScale = 1f;
            isOpened = false;
            // Invoke uses scaled time, which was just reset to 1, so the panel deactivates once
            // the 0.3 second fade out ends.
            Invoke("AnimClose", 0.3f);
        }
    }

    private void AnimClose()
    {
        parent.SetActive(false);
    }
}
