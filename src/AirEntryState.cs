using UnityEngine;

/// <summary>
/// Attack in the air: the player hangs without gravity for the hit's duration, then the state
/// returns to the main state.
/// </summary>
public class AirEntryState : MeleeBaseState
{
    public override void OnEnter(StateMachine _stateMachine)
    {
        base.OnEnter(_stateMachine);

        PlayerMovement.Instance.SetGravity(false);
        ComboCharacter.Instance.SetDamage(15f, false);
        ComboCharacter.Instance.takingDamage = true;

        attackIndex = 1;
        duration = 0.5f;

        Sounds.PlaySound(Sounds.Sound.PlayerAttack1);

        animator.SetTrigger("Attack" + attackIndex);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (fixedtime >= duration)
        {
            stateMachine.SetNextStateToMain();
        }
    }

    public override void OnExit()
    {
        base.OnExit();

        PlayerMovement.Instance.SetGravity(true);
        ComboCharacter.Instance.takingDamage = false;
    }
}
