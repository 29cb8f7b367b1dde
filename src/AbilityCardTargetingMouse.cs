using UnityEngine;
using TMPro;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Script pro zobrazování informací o schopnostech a předmětech v herní obchodu.
/// </summary>

public class AbilityCardTargetingMouse : MonoBehaviour
{
    /// <summary>
    /// Instance této třídy.
    /// </summary>
    public static AbilityCardTargetingMouse Instance;

    /// <summary>
    /// Název schopnosti.
    /// </summary>
    [SerializeField] private TextMeshProUGUI nameOfAbilityText;

    /// <summary>
    /// Popis schopnosti.
    /// </summary>
    [SerializeField] private TextMeshProUGUI descriptionOfAbilityText;

    /// <summary>
    /// Cena schopnosti.
    /// </summary>
    [SerializeField] private TextMeshProUGUI priceOfAbilityText;

    /// <summary>
    /// Ikona schopnosti.
    /// </summary>
    [SerializeField] private Image iconOfAbility;

    /// <summary>
    /// GIF schopnosti.
    /// </summary>
    [SerializeField] private RawImage gifOfAbility;

    /// <summary>
    /// Rodičovský objekt pro kartu schopnosti.
    /// </summary>
    [SerializeField] private GameObject cardParent;

    /// <summary>
    /// Rodičovský objekt pro druhou kartu.
    /// </summary>
    [SerializeField] private GameObject card2Parent;

    /// <summary>
    /// Seznam karet.
    /// </summary>
    [SerializeField] private List<GameObject> cards;

    /// <summary>
    /// RectTransform komponenta.
    /// </summary>
    private RectTransform rect;

    /// <summary>
    /// Metoda volaná při vzniku objektu.
    /// </summary>
    private void Awake()
    {
        // The last instance to run Awake becomes Instance; an earlier card is replaced silently.
        Instance = this;
    }

    /// <summary>
    /// Metoda volaná na začátku hry.
    /// </summary>
    void Start()
    {
        rect = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Metoda pro zobrazení hodnot.
    /// </summary>
    /// <param name="value">Hodnota zobrazení.</param>
    public void ShowValues(bool value)
    {
        // This toggles only the two parent objects; ShowCard toggles the cards in the list and the
        // video image.
        cardParent.SetActive(value); // Aktivuje/deaktivuje objekt karty.
        card2Parent.SetActive(value); // Aktivuje/deaktivuje objekt druhé karty.
    }

    /// <summary>
    /// Metoda pro zobrazení karet.
    /// </summary>
    /// <param name="value">Hodnota zobrazení.</param>
    public void ShowCard(bool value)
    {
        // An empty list leaves only the video image toggled.
        foreach (var item in cards)
        {
            item.SetActive(value); // Aktivuje/deaktivuje objekt karet.
        }
        gifOfAbility.gameObject.SetActive(value); // Aktivuje/deaktivuje objekt GIFu.
    }

    /// <summary>
    /// Metoda pro nastavení nových hodnot.
    /// </summary>
    /// <param name="item">Schopnost, vzhled, objekt, vše, co může vypadat jako schopnost.</param>
    public void SetNewValues(AbilityItem item)
    {
        // A null item throws here, before any field is updated.
        nameOfAbilityText.text = item.nameOfAbility; // Nastaví název schopnosti.
        descriptionOfAbilityText.text = item.destriptionOfAbility; // Nastaví popis schopnosti.
        iconOfAbility.sprite = item.iconOfAbility; // Nastaví ikonu schopnosti.
        // A price of 0 marks an ability that is found, not bought, so a text is shown instead of a
        // number; negative prices still show as numbers.
        if(item.price != 0)
        {
            priceOfAbilityText.text = "Cena: " + item.price; // Nastaví cenu schopnosti, pokud není 0.
        }
        else
        {
            priceOfAbilityText.text = "Cena: musíš najít"; // Nastaví text, že cena je "musíš najít".
        }
        // Any exception from getting the VideoPlayer or setting its clip is swallowed, so a
        // missing player keeps the old clip while the text and icon still update.
        try
        {
            gifOfAbility.GetComponent<UnityEngine.Video.VideoPlayer>().clip = item.videoOfAbility; // Nastaví GIF schopnosti.
        }
        catch { }
    }
}
