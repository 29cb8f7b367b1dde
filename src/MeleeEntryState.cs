/*
 * On entry, queues a GroundEntryState as the next state at once.
 */
using UnityEngine;
public class MeleeEntryState : State
{
    public override void OnEnter(StateMachine _stateMachine)
    {
        base.OnEnter(_stateMachine);
        stateMachine.SetNextState(new GroundEntryState());
    }
}
