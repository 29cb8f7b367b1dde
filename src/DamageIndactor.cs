/*
 * Shows a number or text over a hit point. The TextMeshPro in the children is found once in Awake,
 * and the setters then change that text's content, size and colour.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// Floating text of a hit: it rises and destroys itself after one second.
/// </summary>
public class DamageIndactor : MonoBehaviour
{
    [SerializeField] private float speed = 1f;
    private TextMeshPro text;

    private void Awake()
    {
        text = GetComponentInChildren<TextMeshPro>();
        Destroy(gameObject, 1f);
    }

    private void Update()
    {
        transform.position += Vector3.up * speed * Time.deltaTime;
    }

    public void SetDamageText(float damage)
    {
        // The damage is rounded to a whole number before it is shown, so 12.6 shows as "13".
        text.text = Mathf.Round(damage).ToString();
    }

    public void SetDamageText(string damage)
    {
        text.text = damage;
    }

    public void SetText(string value)
    {
        text.text = value;
    }

    public void SetSize(float size)
    {
        text.fontSize = size;
    }

    public void SetColorText(Color color)
    {
        text.color = color;
    }
}
