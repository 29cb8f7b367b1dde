/*
 * Shows the running application version in this object's text and, on request, a Czech warning
 * that the save came from another game version, naming that version.
 */
using TMPro;
using UnityEngine;

public class InfoGameScript : MonoBehaviour
{
    public static InfoGameScript Instance;
    [SerializeField] private TextMeshProUGUI badVersion;
    private void Awake()
    {
        // Each new instance replaces the static reference.
        Instance = this;
    }
    private void Start()
    {
        GetComponent<TextMeshProUGUI>().text = "VERSION: " + Application.version;
    }

    public void ShowBadVersionText(string lastVersion)
    {
        badVersion.text = "Hra má jinou verzi, než byla hrána posledně, je možné, že poslední uložená pozice nebude fungovat s touto verzí hry, pokud nechcete přijit o svou uloženou pozici => klikněte na tlačiko níže a spuste verzi hry (" + lastVersion + ")";
        badVersion.gameObject.SetActive(true);
    }
}
