/*
 * Editor helper: ticking start in the inspector makes OnValidate untick it and assign font to
 * every TextMeshProUGUI and TextMeshPro, inactive objects included.
 */
using TMPro;
using UnityEngine;

public class ForEasyWork : MonoBehaviour
{
    [SerializeField] private TMP_FontAsset font;

    [SerializeField] private bool start;

    private void OnValidate()
    {
        if(start)
        {
            start = false;
            foreach (var text in FindObjectsOfType<TextMeshProUGUI>(true))
            {
                text.font = font;
            }

            foreach (var text in FindObjectsOfType<TextMeshPro>(true))
            {
                text.font = font;
            }
        }
    }
}
