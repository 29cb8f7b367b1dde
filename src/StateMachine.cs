using UnityEngine;

/// <summary>
/// Runs one State at a time. A state set as next is switched in at the start of the next Update;
/// the main state is IdleCombatState.
/// </summary>
public class StateMachine : MonoBehaviour
{
    public State CurrentState { get; private set; }
    private State nextState;

    private void Awake()
    {
        CurrentState = new IdleCombatState();
    }

    private void Start()
    {
        CurrentState.OnEnter(this);
    }

    private void Update()
    {
        if (nextState != null)
        {
            CurrentState.OnExit();
            CurrentState = nextState;
            nextState = null;
            CurrentState.OnEnter(this);
        }
        CurrentState.OnUpdate();
    }

    public void SetNextState(State _newState)
    {
        nextState = _newState;
    }

    public void SetNextStateToMain()
    {
        nextState = new IdleCombatState();
    }
}
