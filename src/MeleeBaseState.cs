using UnityEngine;

/// <summary>
/// Base of the melee hits. A left click while the hit runs sets shouldCombo, which the hit reads
/// when its duration is over.
/// </summary>
public class MeleeBaseState : State
{
    protected float duration;
    protected int attackIndex;
    protected Animator animator;
    protected bool shouldCombo;

    public override void OnEnter(StateMachine _stateMachine)
    {
        base.OnEnter(_stateMachine);
        animator = stateMachine.GetComponent<Animator>();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (Input.GetMouseButtonDown(0))
        {
            shouldCombo = true;
        }
    }
}
