/*
 * Combat idle state: entry clears the combo character's takingDamage flag, stores the first
 * entered instance in Instance, and holds isIdle true until exit.
 */
using UnityEngine;

public class IdleCombatState : State
{
    public static IdleCombatState Instance;

    public bool isIdle = false;

    public override void OnEnter(StateMachine _stateMachine)
    {
        ComboCharacter.Instance.takingDamage = false;
        if (Instance == null)
        {
            Instance = this;
        }

        base.OnEnter(_stateMachine);
        isIdle = true;
    }

    public override void OnExit()
    {
        base.OnExit();
        isIdle = false;
    }
}
