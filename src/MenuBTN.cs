/*
 * Hover highlighting for menu buttons. Entering swaps the plain text for the lit one and resets
 * every other button, so only one stays lit. Leaving restores the plain text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class MenuBTN : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private GameObject text;
    [SerializeField] private GameObject textLight;
    [SerializeField] private List<MenuBTN> btns;

    void Start()
    {
        // Collects every MenuBTN in the scene, itself included, which the loop in OnPointerEnter
        // skips.
        foreach (var item in FindObjectsOfType<MenuBTN>())
        {
            btns.Add(item);
        }
        text.SetActive(true);
        textLight.SetActive(false);
        DisableHighlights();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        text.SetActive(false);
        textLight.SetActive(true);

        foreach (var item in btns)
        {
            if(item != this)
            {
                item.DisableHighlights();
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        text.SetActive(true);
        textLight.SetActive(false);
    }

    public void DisableHighlights()
    {
        text.SetActive(true);
        textLight.SetActive(false);
    }
}
