using UnityEngine;

/// <summary>
/// One state of the melee StateMachine. fixedtime counts the game time since the state was
/// entered.
/// </summary>
public class State
{
    protected StateMachine stateMachine;
    protected float fixedtime;

    public virtual void OnEnter(StateMachine _stateMachine)
    {
        stateMachine = _stateMachine;
    }

    public virtual void OnUpdate()
    {
        fixedtime += Time.deltaTime;
    }

    public virtual void OnExit()
    {

    }
}
