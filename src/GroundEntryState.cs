/*
 * Opening hit of the ground melee chain: it rolls a crit, sets damage on ComboCharacter, plays the
 * first attack sound and fires the Attack1 trigger. takingDamage stays true from entry until
 * OnExit. After 0.5 s it goes on to GroundComboState only if another attack was queued and
 * ComboItem is unlocked; otherwise it returns to the main state.
 */
using UnityEngine;

public class GroundEntryState : MeleeBaseState
{
    public override void OnEnter(StateMachine _stateMachine)
    {
        base.OnEnter(_stateMachine);

        // Random.Range(10, 25) reaches the crit threshold of 22 for 3 of its 15 units, about a 20%
        // crit chance; the rolled number itself never enters the damage.
        float maxRandomEnter = 25f;
        float random = UnityEngine.Random.Range(10f, maxRandomEnter);
        float critChance = 3f;
        float defaultDamage = 15f;
        float powerUpDefaultDamage = 20f;
        // Base damage is 15, or 20 with PowerUpItem; a crit adds 10, then the low-health bonus
        // multiplies by 1.5 when LowHpHighDamageItem is unlocked and HasThirtyPercentHealt is
        // true. Example: no power-up, a crit and the bonus active give (15 + 10) * 1.5 = 37.5.
        if (PlayerMovement.Instance.GetComponent<AbilityController>().PowerUpItem.unlocked)
        {
            if(random >= maxRandomEnter - critChance)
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

        attackIndex = 1;
        duration = 0.5f;

        Sounds.PlaySound(Sounds.Sound.PlayerAttack1);

        // attackIndex 1 makes the trigger name "Attack1", which the animator must define.
        animator.SetTrigger("Attack" + attackIndex);

        Debug.Log("Player Attack " + attackIndex + " Fired!");
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (fixedtime >= duration)
        {
            // Without ComboItem the chain stops after this first hit even when shouldCombo is set.
            if (shouldCombo && PlayerMovement.Instance.GetComponent<AbilityController>().ComboItem.unlocked)
            { 
                stateMachine.SetNextState(new GroundComboState());
            }
            else
            {
                stateMachine.SetNextStateToMain();
            }
        }
    }

    public override void OnExit()
    {
        base.OnExit();

        ComboCharacter.Instance.takingDamage = false;

    }
}
