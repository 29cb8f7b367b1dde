/*
 * Draws a health bar from a HealtController's GetCurrentHealt(true): for the player through a UI
 * Slider, and for enemies by resizing a sprite. In both modes the fill turns black once the value
 * reaches zero and returns to its normal color otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealtBar : MonoBehaviour
{
    [SerializeField] private HealtController healthController;
    [SerializeField] private Slider bar;

    [SerializeField] private Image barOnColor;

    [SerializeField] private bool isEnemy;
    [SerializeField] private SpriteRenderer barRed;

    [SerializeField] private Color barColor;

    
    private float maxScale;

    private float scale;

    /// <summary>
    /// Runs in the editor when inspector values change, so enemy bars stop reacting to sprite
    /// masks.
    /// </summary>
    private void OnValidate()
    {
        if(isEnemy)
        {
            barRed.maskInteraction = SpriteMaskInteraction.None;
        }
    }

    void Start()
    {
        if(!isEnemy)
        {
            // Player mode ignores the inspector references and binds to the player's controller
            // and this object's Slider.
            healthController = PlayerMovement.Instance.GetComponent<HealtController>();
            bar = GetComponent<Slider>();
        }
        else
        {
            // Stores the starting width per hundred; the width is later value * 100 * maxScale, so
            // 1 restores the starting width and 0.5 halves it.
            maxScale = barRed.size.x / 100;
        }
    }

    
    void Update()
    {
        if(!isEnemy)
        {

            if (bar.value != healthController.GetCurrentHealt(true))
            {
                bar.value = healthController.GetCurrentHealt(true);
            }

            if (bar.value <= 0)
            {
                if (barOnColor.color != Color.black)
                {
                    barOnColor.color = Color.black;
                }
            }
            else
            {
                if (barOnColor.color != barColor)
                {

                    barOnColor.color = barColor;

                }
            }
        }
        else
        {
            // The sign of the target's x scale is read from its text form, and the bar's x scale
            // is set to 1 or -1 to match.
            if (healthController.transform.localScale.x.ToString().Contains("-"))
            {
                scale = -1f;
            } 
            else
            {
                scale = 1f;
            }
            transform.localScale = new Vector2(1 * scale, transform.localScale.y);

            if (barRed.size.x != healthController.GetCurrentHealt(true) * 100 * maxScale)
            {
                healthController.GetCurrentHealt(true);

                barRed.size = new Vector3(healthController.GetCurrentHealt(true) * 100 * maxScale, barRed.size.y);
            }

            if (barRed.size.x <= 0)
            {
                barRed.size = new Vector3(0, barRed.size.y);
                if (barRed.color != Color.black)
                {
                    barRed.color = Color.black;
                }
            }
            else
            {
                if (barRed.color != Color.red)
                {
                    barRed.color = Color.red;
                }
            }
        }
    }
}
