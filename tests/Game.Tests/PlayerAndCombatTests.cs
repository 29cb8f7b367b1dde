using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Movement, melee, the charged shot, health and death, hazards, checkpoints, the lift and pushing.
public class PlayerAndCombatTests : GameTest
{
    static Transform Me => PlayerMovement.Instance.transform;
    static float Health => Me.GetComponent<HealtController>().GetCurrentHealt();
    static IEnumerable<TextMeshPro> Numbers() => Object.FindObjectsOfType<DamageIndactor>().Select(d => d.GetComponent<TextMeshPro>());

    [Fact]
    public void WalkingOnForestGrassPlaysGrassStepsDashAndBlinkCarryThePlayerOnAndAWallSlows()
    {
        StartGame();
        LevelManager.Instance.LoadScene("Forest");
        Play("wait 10", "click MsgOk", "wait 240");
        Play("hold d", "wait 30", "release d");
        Assert.Equal(4.2f, Me.position.x, 1);
        Assert.StartsWith("GrassStep", Me.GetComponent<AudioSource>().clip.name);

        Assets.Dash.unlocked = Assets.Blink.unlocked = true;
        float x = Me.position.x;
        Play("key leftshift", "wait 20");
        Assert.Equal(x + 4, Me.position.x, 1);
        x = Me.position.x;
        Play("hold x", "wait 20", "release x", "wait 5");
        Assert.Equal(x + 5.5f, Me.position.x, 1);

        // High against the left wall the fall is held to a slide.
        Play("hold a", "wait 2");
        At(-7.1f, 10);
        Play("wait 25", "release a");
        Assert.InRange(Me.GetComponent<Rigidbody2D>().velocity.y, -4, -1);

        // With One Jump but not Double Jump, Space held while falling glides: less than half the drop.
        At(-3, 10);
        Play("wait 30");
        float drop = 10 - Me.position.y;
        At(-3, 10);
        Play("hold space", "wait 30", "release space");
        Assert.True(10 - Me.position.y < drop / 2);
    }

    // A ground jump, then two presses in the air 0.3 s apart: each jump item adds one jump before landing.
    [Theory]
    [InlineData(false, false, false, 0)]
    [InlineData(true, false, false, 1)]
    [InlineData(true, true, false, 2)]
    [InlineData(true, true, true, 3)]
    public void EachUnlockedJumpItemAllowsOneMoreJumpInTheAir(bool one, bool two, bool three, int jumps)
    {
        GameObject player = null;
        Host.Build(() => { Managers(); Box("Ground", 0, -0.5f, 40, 1, GroundLayer); player = Player(0, 1); });
        var abilities = player.GetComponent<AbilityController>();
        (abilities.OneJumpItem.unlocked, abilities.DoubleJumpItem.unlocked, abilities.TripleJumpItem.unlocked) = (one, two, three);
        var body = player.GetComponent<Rigidbody2D>();
        Host.Seconds(0.5f);
        int count = 0;
        for (int i = 0; i < 3; i++)
        {
            float before = body.velocity.y;
            Key(KeyCode.Space);
            if (body.velocity.y > before + 2) count++;
            Host.Seconds(0.3f);
        }
        Assert.Equal(jumps, count);
    }

    [Fact]
    public void SAndSpaceDropThroughTheOneWayPlatformAndAJumpFromBelowGetsBackOnIt()
    {
        NewGame();
        At(95, 4.5f);
        Play("wait 30");
        Assert.Equal(4, Me.position.y, 1);
        Play("hold s", "key space", "release s", "wait 30");
        Assert.Equal(1, Me.position.y, 1);
        Play("hold space", "wait 60", "release space", "wait 30");
        Assert.Equal(4, Me.position.y, 1);
    }

    [Fact]
    public void SwordHitsThePatrolOnTheGroundAndFromTheAirAndVampirHealsAFifth()
    {
        NewGame();
        Assets.Vampir.unlocked = true;
        var patrol = Find<HealtController>("EnemyPatrol");
        At(170);
        Play("wait 150");
        Assert.Equal(90, Health);
        Play("mouse 0", "wait 30");
        Assert.Equal(15, patrol.GetCurrentHealt());
        Assert.Equal(93, Health);

        // In the air the hit holds the player still for its half second.
        Play("hold space", "wait 10", "release space", "mouse 0", "wait 10");
        Assert.IsType<AirEntryState>(Me.GetComponent<StateMachine>().CurrentState);
        Assert.Equal(0, Me.GetComponent<Rigidbody2D>().velocity.y);
        Assert.True(Me.position.y > 2);
        Play("wait 60");
        Assert.True(patrol == null);
        Assert.Equal(96, Health);
    }

    // Base damage per hit, +10 on a critical roll; PowerUp raises the bases, LowHpHighDamage multiplies by 1.5 at 30 % health or less.
    [Theory]
    [InlineData(false, false, 0, 15, 25, 30, 10)]
    [InlineData(true, false, 0, 20, 30, 40, 10)]
    [InlineData(false, true, 65, 15, 25, 30, 10)]
    [InlineData(true, true, 70, 30, 45, 60, 15)]
    public void ComboHitsDealTheirDamageWithCriticalsPowerUpAndLowHealthBoost(bool powerUp, bool lowHp, float hurt, float entry, float combo, float finisher, float critical)
    {
        GameObject player = null, foe = null;
        Host.Build(() =>
        {
            Assets.Register();
            Managers();
            Box("Ground", 0, -0.5f, 40, 1, GroundLayer);
            player = Player(0, 1);
            foe = Box("Foe", 1.5f, 1, 1, 1, EnemyLayer);
            var health = Add<HealtController>(foe, ("maxHealt", 10000f), ("isEnemy", true), ("spriteRenderers", new List<SpriteRenderer>()));
            Host.Set(health, "enemyHealtBar", Add<EnemyHealtBar>(Obj("Bar", 0, 0, foe.transform), ("frontHealtBar", Add<Image>(Obj("Front"))),
                ("backHealtBar", Add<Image>(Obj("Back"))), ("controller", health)));
        });
        var abilities = player.GetComponent<AbilityController>();
        (abilities.ComboItem.unlocked, abilities.PowerUpItem.unlocked, abilities.LowHpHighDamageItem.unlocked) = (true, powerUp, lowHp);
        Host.Frames(2);
        if (hurt > 0) player.GetComponent<HealtController>().TakeDamageNoKnockback(hurt);
        var bases = new Dictionary<System.Type, float> { [typeof(GroundEntryState)] = entry, [typeof(GroundComboState)] = combo, [typeof(GroundFinisherState)] = finisher };
        var hits = new List<(System.Type state, float damage)>();
        var saved = SaveManager.Instance.data.healths;
        string id = foe.GetComponent<UniqueID>().ToString();
        float last = 10000;
        // Eight combos of three clicks; each hit pushes the foe away, so it is put back before each combo.
        for (int frame = 0; frame < 8 * 96; frame++)
        {
            if (frame % 96 == 0) foe.transform.position = new Vector3(1.5f, 1, 0);
            Host.SetMouseButton(0, frame % 96 < 60 && frame % 96 % 20 < 2);
            Host.Frame();
            if (saved.TryGetValue(id, out float left) && left != last)
                hits.Add((player.GetComponent<StateMachine>().CurrentState.GetType(), last - (last = left)));
        }
        Assert.Equal(24, hits.Count);
        Assert.All(hits, h => Assert.Contains(h.damage, new[] { bases[h.state], bases[h.state] + critical }));
        Assert.Contains(hits, h => h.damage == bases[h.state] + critical);
    }

    // The shot's damage is its charge, one point a frame up to 60; a full charge fires by itself, and the later release must not
    // fire it again with no damage. With Blesk the lightning chains to the slime and hits both for 1, six times.
    [Theory]
    [InlineData(20, false, 9, 30)]
    [InlineData(90, false, 0, 30)]
    [InlineData(20, true, 3, 24)]
    public void ChargedShotDamagesByItsChargeAndBleskChainsLightning(int frames, bool blesk, float patrolLeft, float slimeLeft)
    {
        NewGame();
        Assets.ChargeAttack.unlocked = true;
        Assets.Blesk.unlocked = blesk;
        var patrol = Find<HealtController>("EnemyPatrol");
        var slime = Find<HealtController>("Slime");
        slime.transform.position = new Vector3(180, 0.5f, 0);
        At(165);
        Play("wait 5", "mousehold 1", "wait " + frames, "mouserelease 1", "wait 300");
        Assert.Equal(patrolLeft, patrol ? patrol.GetCurrentHealt() : 0);
        Assert.Equal(slimeLeft, slime.GetCurrentHealt());
    }

    [Fact]
    public void AHitShowsOnHealthBarAndNumberHealingRestoresAndADashThroughSpikesIsBlocked()
    {
        NewGame();
        At(170);
        Play("wait 170");
        Assert.Equal(90, Health);
        Assert.Equal(0.9f, Find<Slider>("HealthBar").value, 2);
        Assert.Contains(Numbers(), t => t.text == "10" && t.color == Color.red);

        At(80);
        Play("wait 90");
        Assert.Equal(100, Health);

        Assets.Dash.unlocked = true;
        At(137.5f);
        Play("wait 5", "key leftshift", "wait 30");
        Assert.True(Me.position.x > 141);
        Assert.Equal(100, Health);
        Assert.Contains(Numbers(), t => t.text == "Blocked" && t.color == Color.yellow);
    }

    // The level's knockback zone (x 88), no-hit zone (270, radius 2; leaving it gives damage back) and water (148).
    // The stand-in plays no sound, so the splash is read from the log.
    [Fact]
    public void TheKnockbackZonePushesAwayTheNoHitZoneBlocksTheSwordAndWaterDrownsWithASplash()
    {
        NewGame();
        At(86.6f);
        Play("wait 30");
        Assert.True(Me.position.x < 86);

        var slime = Find<HealtController>("Slime");
        slime.transform.position = new Vector3(271.8f, 0.5f, 0);
        At(269.5f);
        Play("wait 5", "mouse 0", "wait 30");
        Assert.Equal(30, slime.GetCurrentHealt());
        slime.transform.position = new Vector3(274.8f, 0.5f, 0);
        At(272.5f);
        Play("wait 5", "mouse 0", "wait 30");
        Assert.Contains(30 - slime.GetCurrentHealt(), new[] { 15f, 25f }); // a hit, or a crit

        var (log, stdout) = (new System.IO.StringWriter(), System.Console.Out);
        System.Console.SetOut(log);
        At(146);
        Play("hold d", "wait 30", "release d");
        System.Console.SetOut(stdout);
        Assert.True(Find<Transform>("DeathPanel").gameObject.activeSelf);
        Assert.Contains("Sound played WaterSplash", log.ToString());
    }

    // Respawn returns to the checkpoint taken, or leaves the player where he fell when none was, and hangs the stalactite back up.
    [Theory]
    [InlineData(true, 10)]
    [InlineData(false, 155)]
    public void RespawnOnTheDeathScreenReturnsToTheCheckpointAndResetsTheStalactite(bool checkpoint, float x)
    {
        NewGame();
        var stalactite = Find<Transform>("Stalactite");
        var panel = Find<Transform>("DeathPanel").gameObject;
        if (checkpoint) { At(10); Play("wait 2"); }
        At(155);
        Play("wait 60");
        Assert.True(panel.activeSelf);
        Assert.True(stalactite.position.y < 0);

        Play("click Respawn");
        Assert.False(panel.activeSelf);
        Assert.Equal(x, Me.position.x, 1);
        Assert.Equal(100, Health);
        Assert.Equal(new Vector3(155, 8, 0), stalactite.position);
    }

    [Fact]
    public void TheCrumblingPlatformGivesWayASecondAfterItIsSteppedOnAndComesBack()
    {
        NewGame();
        var platform = Find<BoxCollider2D>("CrumblingPlatform");
        At(105, 4);
        Play("wait 30");
        Assert.Equal(4, Me.position.y, 1);
        Play("wait 90");
        Assert.False(platform.enabled);
        Assert.Equal(1, Me.position.y, 1);
        Play("wait 180");
        Assert.True(platform.enabled);
    }

    [Fact]
    public void ComingNearTheCheckpointActivatesItAndContinueStartsThere()
    {
        NewGame();
        var checkpoint = Find<Animator>("Checkpoint");
        Assert.False(checkpoint.GetBool("Activate"));
        Play("hold d", "wait 80", "release d", "wait 2");
        Assert.True(checkpoint.GetBool("Activate"));

        Play("key escape", "click MainMenu", "wait 5", "click Continue", "wait 5");
        Assert.Equal("VillageLife", SceneManager.GetActiveScene().name);
        Assert.Equal(new Vector3(10, 1, 0), Me.position);
    }

    [Fact]
    public void FRidesTheLiftUpToTheLedgeAndAPushedBlocksPositionIsSaved()
    {
        // The NPC on the way stops the player until its two sentences are read.
        NewGame();
        Play("hold d");
        for (int i = 0; i < 40 && !Find<Transform>("Next").gameObject.activeSelf; i++) Play("wait 20");
        Play("click Next", "wait 150", "click Next");
        for (int i = 0; i < 900 && Me.position.x < 114; i++) Play("wait 1");
        Play("release d", "key f", "hold d", "wait 150", "release d");
        Assert.Equal(8, Me.position.y, 1);
        Assert.True(Me.position.x > 116);

        var block = Find<Transform>("PushBlock");
        At(123);
        Play("hold d", "wait 10", "release d", "key e", "hold d", "wait 60", "release d", "key space", "wait 360");
        Assert.True(block.position.x > 130);
        var saved = JsonUtility.FromJson<PositionPushableObjects>(SaveManager.Instance.data.pushableObjectsPositions.Single());
        Assert.Equal(block.position, saved.positon);

        // After a restart, Continue puts the block back where it was pushed.
        Play("key escape", "click MainMenu", "wait 10");
        Restart();
        Play("click Continue", "wait 5");
        Assert.Equal(saved.positon, Find<Transform>("PushBlock").position);
    }
}
