/*
 * Types a list of sentences into a text box one character at a time. Write starts the typing,
 * Update notices when a sentence is fully shown and reveals the next button, and NextSentence
 * either moves on or closes the dialog. While it runs the menu is closed and blocked; after the
 * last sentence, completed turns true and the menu is allowed again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Dialog : MonoBehaviour
{
    public static Dialog Instance;
    [SerializeField]
    private TextMeshProUGUI textDisplay;
    [SerializeField]
    private Button nextBtn;
    [SerializeField]
    private GameObject parent;
    [TextArea(5,5)]
    [SerializeField]
    private string[] sentences;
    int index;
    int currentChar;
    bool writing;
    public bool completed;
    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        nextBtn.gameObject.SetActive(false);
        parent.gameObject.SetActive(false);
        textDisplay.text = "";
    }
    public void SetSentences(string[] sentences)
    {
        this.sentences = sentences;
    }
    public void ResetIndex()
    {
        completed = false;
        index = 0;
        nextBtn.gameObject.SetActive(false);
        parent.gameObject.SetActive(false);
        textDisplay.text = "";
    }
    public void Write()
    {
        MenuController.Instance.CloseMenu();
        MenuController.Instance.canToMenu = false;
        parent.gameObject.SetActive(true);
        currentChar = 0;
        writing = true;
        // The first character appears after 0.1 s and each later one 0.02 s apart, so a
        // 50-character sentence takes about 1.08 s.
        InvokeRepeating("WriteNextChar", .1f, .02f);
    }
    private void Update()
    {
        if (sentences.Length == 0)
        { return; }
        if (textDisplay.text == sentences[index])
        {
            writing = false;
            nextBtn.gameObject.SetActive(true);
        }
        // A click while typing stops the timer and shows the whole sentence at once; the equality
        // check above then shows the button on the next frame.
        if (Input.GetMouseButtonDown(0) && writing)
        {
            CancelInvoke();
            textDisplay.text = sentences[index];
        }
    }
    private void WriteNextChar()
    {
        textDisplay.text += sentences[index][currentChar];
        currentChar++;
        if (currentChar == sentences[index].Length)
        {
            CancelInvoke();
        }
    }
    public void NextSentence()
    {
        nextBtn.gameObject.SetActive(false);
        if (index < sentences.Length - 1)
        {
            index++;
            textDisplay.text = "";
            Write();
        }
        else
        {
            completed = true;
            textDisplay.text = "";
            nextBtn.gameObject.SetActive(false);
            parent.gameObject.SetActive(false);
            MenuController.Instance.canToMenu = true;
        }
    }
}
