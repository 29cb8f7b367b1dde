/*
 * Starts melee combos from player input. On frames with no cut scene, no pushing and no tree or
 * menu open, holding the left mouse button while the combat state machine is idle queues a ground
 * or air entry state, depending on whether the player is grounded. It also forwards damage to the
 * gun and re-enables gun attacks on the first allowed frame after takingDamage is set.
 */
using UnityEngine;


public class ComboCharacter : MonoBehaviour
{
    public static ComboCharacter Instance;
    public StateMachine meleeStateMachine;
    private AbilityController abilityController;

    public bool takingDamage;
    [SerializeField] GunScript gun;
    
    void Awake() => Instance = this;

    void Start()
    {
        meleeStateMachine = GetComponent<StateMachine>();
        abilityController = GetComponent<AbilityController>();
    }

    public void SetDamage(float value, bool isCritical = false)
    {
        // The critical flag is set before the damage so the gun sees both together.
        gun.isCritical = isCritical;
        gun.SetDamage(value);
    }

    void Update()
    {
        if (SaveManager.Instance.isCutScene)
        {
            return;
        }
        if (abilityController.CanMove && !abilityController.Pushing && !TreeManager.Instance.isOpened && !MenuController.Instance.isOpened)
        {
            if (takingDamage)
            {
                takingDamage = false;
                gun.ChangeStateCanAttacking(true);
            }
            try
            {
                // GetMouseButton stays true while the button is held, so holding it queues a new
                // entry each time the machine returns to idle. Errors here are swallowed, which
                // skips input for that frame.
                if (Input.GetMouseButton(0) && meleeStateMachine.CurrentState.GetType() == typeof(IdleCombatState) && PlayerMovement.Instance.IsGrounded() && abilityController.CanAttack)
                {
                    meleeStateMachine.SetNextState(new GroundEntryState());
                }
                else if (Input.GetMouseButton(0) && meleeStateMachine.CurrentState.GetType() == typeof(IdleCombatState) && !PlayerMovement.Instance.IsGrounded() && abilityController.CanAttack)
                {
                    meleeStateMachine.SetNextState(new AirEntryState());
                }
            }
            catch
            {

            }
        }
    }
}
