/*
 * Drives the player's melee states with left clicks in a scene holding only ground and a player,
 * and reads StateMachine.CurrentState after fixed frame or time waits. The combo ability's
 * unlocked flag is the one setting that tells the two theory cases apart.
 */
using UnityEngine;
using Xunit;

// The melee state machine driven by left clicks.
public class CombatStateTests : GameTest
{
    StateMachine Scene(bool comboUnlocked)
    {
        GameObject player = null;
        Host.Build(() =>
        {
            Managers();
            Box("Ground", 0, -0.5f, 40, 1, GroundLayer);
            player = Player(0, 1);
        });
        // Set after Build returns but before the test runs any frame, so the state machine's first
        // update already sees the flag.
        player.GetComponent<AbilityController>().ComboItem.unlocked = comboUnlocked;
        Host.Frames(2);
        return player.GetComponent<StateMachine>();
    }

    [Fact]
    public void ClickRunsTheOpeningHitThenReturnsToIdle()
    {
        var machine = Scene(false);
        Assert.IsType<IdleCombatState>(machine.CurrentState);

        Click(0);
        Assert.IsType<GroundEntryState>(machine.CurrentState);
        Assert.True(machine.GetComponent<Animator>().GetBool("Attack1"));
        Host.Seconds(0.6f);
        Assert.IsType<IdleCombatState>(machine.CurrentState);
    }

    [Theory]
    [InlineData(true, typeof(GroundComboState))]
    [InlineData(false, typeof(IdleCombatState))]
    public void SecondClickDuringTheHitChainsOnlyWithComboUnlocked(bool comboUnlocked, System.Type after)
    {
        var machine = Scene(comboUnlocked);
        Click(0);
        Host.Frames(5);
        Click(0);
        Assert.IsType<GroundEntryState>(machine.CurrentState);
        // The two clicks and the gap have already taken nine frames, so this check lands later
        // than 0.45 s into the opening hit; by then the case without the combo must be back in
        // idle.
        Host.Seconds(0.45f);
        Assert.IsType(after, machine.CurrentState);
    }
}
