/*
 * Second hit of the ground melee chain: on entry it rolls a crit, picks a damage value, hands it
 * to ComboCharacter and fires the Attack2 animation trigger. While the state runs,
 * ComboCharacter.takingDamage is true, and OnExit clears it. After 0.5 s it moves to the finisher
 * if another attack was queued, and otherwise back to the main state.
 */
using UnityEngine;

public class GroundComboState : MeleeBaseState
{
    public override void OnEnter(StateMachine _stateMachine)
    {
        base.OnEnter(_stateMachine);

        // The roll is used only for the crit test: Random.Range(15, 40) is at or above 37 for
        // about 3 of its 25 units, roughly 12% of entries.
        float maxRandomEnter = 40f;
        float random = UnityEngine.Random.Range(15f, maxRandomEnter);
        float critChance = 3f;
        float defaultDamage = 25f;
        float powerUpDefaultDamage = 30f;
        // Damage is base 25, or 30 with the power-up; a crit adds 10, and the low-health bonus
        // from LowHpHighDamageItem multiplies by 1.5, so power-up plus crit plus bonus gives (30 +
        // 10) * 1.5 = 60.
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

        attackIndex = 2;
        duration = 0.5f;

        Sounds.PlaySound(Sounds.Sound.PlayerAttack2);

        animator.SetTrigger("Attack" + attackIndex);

        Debug.Log("Player Attack " + attackIndex + " Fired!");
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // Unlike the entry state, this transition checks no ComboItem unlock before queuing the
        // finisher.
        if (fixedtime >= duration)
        {
            if (shouldCombo)
            {
                stateMachine.SetNextState(new GroundFinisherState());
            }
            else
            {
                stateMachine.SetNextStateToMain();
            }
        }
    }

    public override void OnExit()
    {
        // Pairs with the set in OnEnter, so the flag does not stay on after the attack state ends.
        base.OnExit();

        ComboCharacter.Instance.takingDamage = false;
    }
}
