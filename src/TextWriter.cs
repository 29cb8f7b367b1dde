/*
 * Types a TextMeshPro text out one character at a time and records in the save data that it has
 * been fully written.
 */
using TMPro;
using UnityEngine;

// Pro postupné pisání textu v UI a ULOZENI STAVU dalsiho textu.
[RequireComponent(typeof(UniqueID))]
public class TextWriter : MonoBehaviour
{
    [SerializeField, TextArea] string textToWrite;
    [SerializeField] float speed;
    [SerializeField] int currentChar;
    [SerializeField] TextMeshProUGUI textM;
    bool written;
    private void Start()
    {
        currentChar = 0;
        textM = GetComponent<TextMeshProUGUI>();
        // The text typed in the component becomes the source text, and the display is cleared
        // until Write is called.
        textToWrite = textM.text;
        textM.text = "";
    }
    public void Write()
    {
        if (!written)
        {
            currentChar = 0;
            // After 0.1 seconds, one character is added every speed seconds.
            InvokeRepeating("WriteNextChar", 0.1f, speed);
        }
    }
    private void Update()
    {
        // Once written, for example after IsWrited marks an already-seen text, the whole text is
        // shown again on every frame.
        if (written)
        {
            textM.text = textToWrite;
        }
    }
    public void IsWrited()
    {
        written = true;
    }
    private void WriteNextChar()
    {
        textM.text += textToWrite[currentChar];
        currentChar++;
        if (currentChar == textToWrite.Length)
        {
            CancelInvoke();
            written = true;
            // Only a text typed to the end is added to writedFairyTexts, under its UniqueID
            // string.
            SaveManager.Instance.data.writedFairyTexts.Add(GetComponent<UniqueID>().ToString());
        }
    }
}
