/*
 * Ability-tree button that unlocks an ability when the pointer is held on it. Hovering highlights
 * it and fills the shared ability card. Pressing starts charging the slider frame by frame, and
 * releasing drains it. A full charge plays particles, resets the slider and starts Show, which
 * waits one real second and then runs ControlToUnlock. That method checks skill points and jump
 * prerequisites, spends the price, marks the item unlocked, reports through MSGBox and finally
 * refreshes the player's AbilityController.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BtnAbilityTree : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler, IPointerDownHandler
{
    [SerializeField] AbilityItem abilityItem;
    [SerializeField] Image have;
    [SerializeField] bool selected;
    [SerializeField] bool canBuy = true;
    [SerializeField] bool isDobleJump;
    [SerializeField] bool isTripleJump;
    [SerializeField] bool isBoostHP;
    Slider slider;
    [SerializeField] GameObject particle;
    bool charging;
    float t;
    bool playing;
    float valueCurrent;
    void Start()
    {
        particle = GetComponentInChildren<ParticleSystem>().gameObject;
        slider = GetComponent<Slider>();
        slider.value = 0;
    }

    void Update()
    {
        // While the button is not hovered, its tint shows ownership: light and translucent when
        // unlocked, dark otherwise. During hover, the colour set in OnPointerEnter is left alone.
        if (!selected)
        {
            if (abilityItem.unlocked)
            {
                have.color = new Color32(255, 255, 255, 150);
            }
            else
            {
                have.color = new Color32(0, 0, 0, 150);
            }
        }
        if (charging)
        {
            // The fill rate is per frame, not per second. Starting from 0, adding 0.015 reaches 1
            // on the 67th frame, so the charge time depends on the frame rate.
            if (valueCurrent < 1)
            {
                // playing stops the charging sound from restarting every frame. It is cleared when
                // a charge completes or fully drains.
                if (!playing)
                {
                    playing = true;
                    Sounds.PlaySound(Sounds.Sound.AddAbilityCharging);
                }
                valueCurrent += 0.015f;
                slider.value = valueCurrent;
            }
            else
            {
                // particle is the child ParticleSystem's object found in Start.
                particle.GetComponent<ParticleSystem>().Play();
                playing = false;
                valueCurrent = 1;
                slider.value = valueCurrent;
                t = 0;
                Debug.Log("Add ability");
                valueCurrent = 0;
                slider.value = valueCurrent;
                // Clearing charging means one press gives one attempt; a held pointer does not charge
                // again until it is pressed anew.
                charging = false;
                StartCoroutine(Show());
            }
        }
        else if (!charging)
        {
            // The slider drains at twice the fill rate, 0.03 per frame, so a half charge of 0.5
            // empties in about 17 frames. The charging sound is stopped on each drain frame.
            if (valueCurrent > 0)
            {
                Sounds.StopSound(Sounds.Sound.AddAbilityCharging);
                valueCurrent -= 0.03f;
                slider.value = valueCurrent;
            }
            else
            {
                playing = false;
                valueCurrent = 0;
                slider.value = valueCurrent;
            }
        }
    }

    IEnumerator Show()
    {
        Sounds.PlaySound(Sounds.Sound.AddAbilityCharged);
        // This is a realtime wait, so the pause still ends when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(1);
        // An ability that cannot be bought is never charged against skill points; the player only
        // gets a message that it must be found.
        if (canBuy)
        {
            ControlToUnlock();
        }
        else
        {
            MSGBox.Instance.SetNewValues("Schopnost ktera se nedá koupit", "Musíš jí najít");
            MSGBox.Instance.ShowMsg();
        }
    }

    /// <summary>
    /// Clearing selected when the button is disabled lets Update show the ownership tint again once
    /// it is enabled.
    /// </summary>
    private void OnDisable() => selected = false;

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    /// <summary>
    /// Buyable abilities turn yellow on hover and unbuyable ones turn dark.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        selected = true;
        if (canBuy)
        {
            have.color = Color.yellow;
        }
        else
        {
            have.color = new Color32(0, 0, 0, 128);
        }
        AbilityCardTargetingMouse.Instance.SetNewValues(abilityItem);
        AbilityCardTargetingMouse.Instance.ShowValues(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        selected = false;
        AbilityCardTargetingMouse.Instance.ShowValues(false);
    }

    /// <summary>
    /// The price is taken only when points suffice and, for jump abilities, the earlier jump levels
    /// are already unlocked. For example, 3 points and a price of 2 leave 1. An already owned jump
    /// ability shows no message. UpdateAbilities runs at the end of every path.
    /// </summary>
    private void ControlToUnlock()
    {
        // If both jump flags were set, the double-jump branch would win because the else-if tests
        // it first.
        if (!isTripleJump && !isDobleJump)
        {
            if (!abilityItem.unlocked)
            {
                if (GameManager.Instance.SkillPoints >= abilityItem.price)
                {
                    GameManager.Instance.SkillPoints -= abilityItem.price;
                    abilityItem.unlocked = true;
                    MSGBox.Instance.SetNewValues("Získal jsi novou schopnost\n<U>" + abilityItem.nameOfAbility + "</U>", abilityItem.destriptionOfAbility);
                    MSGBox.Instance.ShowMsg();
                    // HP boost refills health to the new maximum right after the unlock.
                    if (isBoostHP)
                    {
                        PlayerMovement.Instance.GetComponent<HealtController>().SetHealtToMaxWithAbilityBoostHP();
                    }
                }
                else
                {
                    MSGBox.Instance.SetNewValues("Nemáš dostatek bodů", "Ziskej více bodu k získaní dalšího skill bodu");
                    MSGBox.Instance.ShowMsg();
                }
            }
            else
            {
                MSGBox.Instance.SetNewValues("Již tuto schopnost vlastníš", "Zkus získat jinou");
                MSGBox.Instance.ShowMsg();
            }
        }
        else if (isDobleJump)
        {
            if (!abilityItem.unlocked)
            {
                // Double jump requires the one-jump item to be unlocked already.
                if (GameManager.Instance.SkillPoints >= abilityItem.price && PlayerMovement.Instance.GetComponent<AbilityController>().OneJumpItem.unlocked)
                {
                    GameManager.Instance.SkillPoints -= abilityItem.price;
                    abilityItem.unlocked = true;
                    MSGBox.Instance.SetNewValues("Získal jsi novou schopnost\n<U>" + abilityItem.nameOfAbility + "</U>", abilityItem.destriptionOfAbility);
                    MSGBox.Instance.ShowMsg();
                }
                else
                {
                    MSGBox.Instance.SetNewValues("Nemáš dostatek bodů nebo navlastníš předchozí úroveň", "Ziskej více bodu k získaní dalšího skill bodu");
                    MSGBox.Instance.ShowMsg();
                }
            }
        }
        else if (isTripleJump)
        {
            if (!abilityItem.unlocked)
            {
                // Triple jump requires both the one-jump and the double-jump items.
                if (GameManager.Instance.SkillPoints >= abilityItem.price && PlayerMovement.Instance.GetComponent<AbilityController>().OneJumpItem.unlocked && PlayerMovement.Instance.GetComponent<AbilityController>().DoubleJumpItem.unlocked)
                {
                    GameManager.Instance.SkillPoints -= abilityItem.price;
                    abilityItem.unlocked = true;
                    MSGBox.Instance.SetNewValues("Získal jsi novou schopnost\n<U>" + abilityItem.nameOfAbility + "</U>", abilityItem.destriptionOfAbility);
                    MSGBox.Instance.ShowMsg();
                }
                else
                {
                    MSGBox.Instance.SetNewValues("Nemáš dostatek bodů nebo navlastníš předchozí úrovňe", "Ziskej více bodu k získaní dalšího skill bodu");
                    MSGBox.Instance.ShowMsg();
                }
            }
        }
        PlayerMovement.Instance.GetComponent<AbilityController>().UpdateAbilities();
    }

    /// <summary>
    /// Releasing stops the sound and charging, so the next Update begins draining.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        Sounds.StopSound(Sounds.Sound.AddAbilityCharging);
        charging = false;
    }
    public void OnPointerDown(PointerEventData eventData) => charging = true;
}
