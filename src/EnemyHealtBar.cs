/*
 * Draws a health bar that follows its enemy: the front bar jumps to the current health fraction,
 * while the back bar eases toward it. IsShow and ShowOrUnshow act on a child named Parent, which
 * is found even when inactive.
 */
using UnityEngine.UI;
using UnityEngine;

public class EnemyHealtBar : MonoBehaviour
{
    [SerializeField]
    [ReadOnly]
    private float healt;

        public bool IsShow()
    {
        foreach (RectTransform parent in GetComponentsInChildren<RectTransform>(true))
        {
            if (parent.name == "Parent")
            {
                return parent.gameObject.activeSelf;
            }
        }
        return false;
    }
    public void ShowOrUnshow(bool value)
    {
        foreach (RectTransform parent in GetComponentsInChildren<RectTransform>(true))
        {
            if (parent.name == "Parent")
            {
                parent.gameObject.SetActive(value);
            }
        }
    }

    private float lerpTimer;
    [SerializeField]
    private Image frontHealtBar;
    [SerializeField]
    private Image backHealtBar;
    [SerializeField]
    private HealtController controller;
    private Vector3 startOffset;
    private float oldHealth;
    private float chipSpeed = 2f;
    private float scale;
    private void Awake()
    {
        startOffset = transform.position;
    }
    void Update()
    {
        transform.position = controller.transform.position;
        healt = controller.GetCurrentHealt();
        healt = Mathf.Clamp(healt, 0, controller.GetMaxHealt());
        // Any change in health restarts the easing timer.
        if (oldHealth != healt)
        {
            lerpTimer = 0f;
            oldHealth = healt;
        }
        UpdateHealtUI();
    }

    private void UpdateHealtUI()
    {
        if (controller.isAlreadyDead)
        { return; }
        float fillBack = backHealtBar.fillAmount;
        float hfraction = healt/controller.GetMaxHealt();
        frontHealtBar.fillAmount = hfraction;
        backHealtBar.color = new Color32(221, 221, 221, 255);
        lerpTimer += Time.deltaTime;
        float percentComplete = lerpTimer / chipSpeed;
        // Easing starts from the back bar's current fill each frame and reaches the target once
        // lerpTimer reaches chipSpeed (2 s). For example, when health drops from 10 to 6 out of
        // 10, the front bar goes to 0.6 at once and the back bar slides from 1 toward 0.6.
        backHealtBar.fillAmount = Mathf.Lerp(fillBack, hfraction, percentComplete);
    }
}
