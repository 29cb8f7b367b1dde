/*
 * Plays UI sounds: a hover sound when the pointer enters and a click sound when the object is
 * clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonController : MonoBehaviour,IPointerEnterHandler, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Sounds.PlaySound(Sounds.Sound.ButtonClick);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Sounds.PlaySound(Sounds.Sound.ButtonHover);        
    }
}
