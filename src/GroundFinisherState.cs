/*
 * Last hit of the ground melee chain: it rolls a crit, sets damage on ComboCharacter, plays the
 * third attack sound and fires the Attack3 trigger, keeping takingDamage true until OnExit. It has
 * no follow-up state; after 0.5 s it always returns to the main state, whatever shouldCombo holds.
 */
using UnityEngine;

public class GroundFinisherState : MeleeBaseState
{
    public override void OnEnter(StateMachine _stateMachine)
    {
        base.OnEnter(_stateMachine);

        // The roll spans 35 to 80 with the crit threshold at 78, so only about 2 of 45 units crit,
        // near 4.4%, the lowest rate of the three hits.
        float maxRandomEnter = 80f;
        float random = UnityEngine.Random.Range(35f, maxRandomEnter);
        float critChance = 2f;
        float defaultDamage = 30f;
        float powerUpDefaultDamage = 40f;
        // Base damage is 30, or 40 with PowerUpItem; a crit adds 10 and the low-health bonus
        // multiplies by 1.5, so the top case is (40 + 10) * 1.5 = 75 and the bottom case a plain
        // 30.
        if (PlayerMovement.Instance.GetComponent<AbilityController>().PowerUpItem.unlocked)
        {
            if (random >= maxRandomEnter - critChance)
            {
                if (PlayerMovement.Instance.GetComponent<AbilityController>().LowHpHighDamageItem.unlocked && PlayerMovement.Instance.GetComponent<HealtController>().HasThirtyPercentHealt())
                {
                    ComboCharacter.Instance.SetDamage((powerUpDefaultDamage + 10f) * 1.5f, true);
                }
                else
                {
                    ComboCharacter.Instance.SetDamage(powerUpDefaultDamage + 10f, true);
                }
            }
            else
            {
                if (PlayerMovement.Instance.GetComponent<AbilityController>().LowHpHighDamageItem.unlocked && PlayerMovement.Instance.GetComponent<HealtController>().HasThirtyPercentHealt())
                {
                    ComboCharacter.Instance.SetDamage(powerUpDefaultDamage * 1.5f, false);
                }
                else
                {
                    ComboCharacter.Instance.SetDamage(powerUpDefaultDamage, false);
                }
            }
        }
        else
        {
            if (random >= maxRandomEnter - critChance)
            {
                if (PlayerMovement.Instance.GetComponent<AbilityController>().LowHpHighDamageItem.unlocked && PlayerMovement.Instance.GetComponent<HealtController>().HasThirtyPercentHealt())
                {
                    ComboCharacter.Instance.SetDamage((defaultDamage + 10f) * 1.5f, true);
                }
                else
                {
                    ComboCharacter.Instance.SetDamage(defaultDamage + 10f, true);
                }
            }
            else
            {
                if (PlayerMovement.Instance.GetComponent<AbilityController>().LowHpHighDamageItem.unlocked && PlayerMovement.Instance.GetComponent<HealtController>().HasThirtyPercentHealt())
                {
                    ComboCharacter.Instance.SetDamage(defaultDamage * 1.5f, false);
                }
                else
                {
                    ComboCharacter.Instance.SetDamage(defaultDamage, false);
                }
            }
        }

        ComboCharacter.Instance.takingDamage = true;

        attackIndex = 3;
        duration = 0.5f;

        Sounds.PlaySound(Sounds.Sound.PlayerAttack3);

        animator.SetTrigger("Attack" + attackIndex);

        Debug.Log("Player Attack " + attackIndex + " Fired!");
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // shouldCombo is not read here, so extra attack input during the finisher is ignored by
        // this state.
        if (fixedtime >= duration)
        {
            stateMachine.SetNextStateToMain();
        }
    }

    public override void OnExit()
    {
        base.OnExit();

        ComboCharacter.Instance.takingDamage = false;
    }
}
