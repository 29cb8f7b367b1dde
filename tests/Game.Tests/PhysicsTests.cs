/*
 * Builds small scenes of boxes on fixed layers and checks play that rests on physics: landing and
 * jumping, deaths on spikes, bullets bouncing and the reach of the melee hit. Effects registers
 * the Resources prefabs a hit spawns, and Foe makes a 1 x 1 enemy with its own health bar; the
 * spike and sword tests, where a body is struck, call these inside Build. Each test sets keys or
 * calls the shooting methods directly, then advances time and checks positions, health and bar
 * visibility.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The player's ground check and jump, spikes, bouncing bullets and the sword's hit circle.
public class PhysicsTests : GameTest
{
    // The Resources prefabs a hit spawns (blood, wall stain, damage number).
    static void Effects()
    {
        // Each prefab goes in under its own name, so a later lookup by that name finds it.
        foreach (string name in new[] { "BloodEffect", "bloodPlayer", "BloodOnWalls" })
            Host.RegisterResource(name, Host.NewPrefab(name));
        var text = Host.NewPrefab("TextDamage");
        Add<TextMeshPro>(text);
        Add<DamageIndactor>(text);
        Host.RegisterResource("TextDamage", text);
    }

    // An enemy body with health and the bar its hits show.
    static HealtController Foe(string name, float x, float y, int layer)
    {
        var go = Box(name, x, y, 1, 1, layer);
        var bar = Obj("Bar", 0, 0.8f, go.transform);
        var shown = Obj("Parent", 0, 0, bar.transform);
        Add<RectTransform>(shown);
        var health = Add<HealtController>(go, ("maxHealt", 100f), ("isEnemy", true), ("spriteRenderers", new List<SpriteRenderer>()));
        // The health is made first because the bar's controller field needs it; the bar then goes
        // into the health's enemyHealtBar through Host.Set, which ties the two together.
        Host.Set(health, "enemyHealtBar", Add<EnemyHealtBar>(bar, ("frontHealtBar", Add<Image>(Obj("Front", 0, 0, shown.transform))),
            ("backHealtBar", Add<Image>(Obj("Back", 0, 0, shown.transform))), ("controller", health)));
        // The shown part starts inactive, so IsShow stays false on a body that is never hit, as
        // the sword test checks for Far.
        shown.SetActive(false);
        return health;
    }

    [Fact]
    public void PlayerLandsOnGroundAndJumpsWithSpace()
    {
        GameObject player = null;
        Host.Build(() =>
        {
            Managers();
            Box("Ground", 0, -0.5f, 40, 1, GroundLayer);
            // The player starts at y = 4 and falls; with the ground's top at y = 0 and the feet
            // one unit below the centre, the centre comes to rest at y = 1.
            player = Player(0, 4);
        });
        var movement = player.GetComponent<PlayerMovement>();
        // Every ability slot starts locked, so the single jump must be unlocked before Space can
        // lift the player.
        player.GetComponent<AbilityController>().OneJumpItem.unlocked = true;
        Host.Seconds(1);
        Assert.True(movement.IsGrounded());
        Assert.Equal(1, player.transform.position.y, 1);

        Host.SetKey(KeyCode.Space, true);
        // Holding Space for 0.3 s must lift the centre above y = 2, more than one unit over its
        // resting height.
        Host.Seconds(0.3f);
        Assert.False(movement.IsGrounded());
        Assert.True(player.transform.position.y > 2);
        Host.SetKey(KeyCode.Space, false);
        Host.Seconds(2);
        Assert.True(movement.IsGrounded());
        Assert.Equal(1, player.transform.position.y, 1);
    }

    [Fact]
    public void WalkingIntoSpikesKillsThePlayer()
    {
        GameObject player = null, deathPanel = null;
        Host.Build(() =>
        {
            Effects();
            Managers();
            Box("Ground", 0, -0.5f, 40, 1, GroundLayer);
            player = Player(0, 1);
            // The spikes span x 2 to 4 and y 0 to 0.5 on layer 0; 999 damage against a maximum of
            // 100 takes the health to 0.
            Add<Spike>(Box("Spikes", 3, 0.25f, 2, 0.5f, 0), ("damage", 999f));
            var screen = Obj("DeathScreen");
            Add<CanvasGroup>(screen);
            deathPanel = Obj("DeathPanel", 0, 0, screen.transform);
            Add<DeathScreen>(screen, ("parent", deathPanel));
            deathPanel.SetActive(false);
        });
        Host.SetKey(KeyCode.D, true);
        Host.Seconds(1);
        Host.SetKey(KeyCode.D, false);
        Host.Seconds(2);

        Assert.True(deathPanel.activeSelf);
        Assert.True(player.GetComponent<AbilityController>().IsDead);
        Assert.Equal(0, player.GetComponent<HealtController>().GetCurrentHealt());
        // The player ends short of x = 5, one unit past the spikes' far edge.
        Assert.True(player.transform.position.x < 5);
    }

    [Fact]
    public void BulletHittingAWallBouncesUntilItsBounceCountIsUsed()
    {
        Bullet once = null, thrice = null, grazing = null;
        Bullet Shot(float y)
        {
            var go = Obj("Bullet", 0, y);
            Add<CircleCollider2D>(go);
            Add<Rigidbody2D>(go, ("gravityScale", 0f));
            // Here toHit is 1 << 7 = 128 and groundLayer is (1 << 6) | (1 << 9) = 64 + 512 = 576,
            // so ground and wall are the surfaces the shot bounces on.
            return Add<Bullet>(go, ("toHit", Mask(PlayerLayer)), ("groundLayer", Mask(GroundLayer, WallLayer)));
        }
        Host.Build(() =>
        {
            Managers();
            Box("Ground", 0, -0.5f, 40, 1, GroundLayer);
            // The wall spans x 9.5 to 10.5 and y -1 to 13, so both higher shots meet its face.
            Box("Wall", 10, 6, 1, 14, WallLayer);
            once = Shot(3);
            thrice = Shot(6);
            grazing = Shot(1.5f);
        });
        // As an insect fires: grow, arm, then launch toward a point beyond the wall.
        foreach (var (b, bounces, target) in new[] { (once, 0, new Vector3(20, 3)), (thrice, 3, new Vector3(20, 6)), (grazing, 3, new Vector3(8, 0)) })
        {
            // The targets at x = 20 lie beyond the wall, so the two upper shots fly level into its
            // face at 9.5, while (8, 0) sends the low one down into the ground first.
            b.ChangeSize(0.1f, 0.2f);
            b.Detect();
            b.MoveOnTarget(target, 25, false, bounces);
        }
        // The low one touches the ground for two frames, which is one bounce, so it also comes back off the wall.
        Host.Seconds(0.45f);
        Assert.True(grazing != null && grazing.GetComponent<Rigidbody2D>().velocity.x < 0);
        Host.Seconds(0.55f);

        // With zero bounces the first wall hit ends the shot. With three, at 25 units a second,
        // the shot reaches x 9.5 after about 0.38 s and flies back for the rest of the second,
        // which puts x under 9 and its x speed below -20.
        Assert.True(once == null);
        Assert.True(thrice != null);
        Assert.True(thrice.transform.position.x < 9);
        Assert.True(thrice.GetComponent<Rigidbody2D>().velocity.x < -20);
    }

    [Fact]
    public void SwordSwingDamagesOnlyEnemiesInItsCircleOnTheEnemyLayer()
    {
        HealtController near = null, far = null, otherLayer = null;
        Host.Build(() =>
        {
            Effects();
            Managers();
            Box("Ground", 0, -0.5f, 40, 1, GroundLayer);
            Player(0, 1);
            near = Foe("Near", 2, 1, EnemyLayer);
            far = Foe("Far", 4, 1, EnemyLayer);
            otherLayer = Foe("OtherLayer", 1, 2.6f, 0);
        });
        Host.Frames(2);
        Click(0);
        Host.Seconds(1);

        // The PlayerGun point is (1, 1) with radius 1.2. Near's left edge at 1.5 is 0.5 away and
        // Far's at 3.5 is 2.5 away. OtherLayer's bottom edge at 2.1 is 1.1 away, inside the
        // circle, so only its layer keeps it unhurt.
        Assert.True(near.GetCurrentHealt() < 100);
        Assert.True(near.GetComponentInChildren<EnemyHealtBar>().IsShow());
        Assert.Equal(100, far.GetCurrentHealt());
        Assert.False(far.GetComponentInChildren<EnemyHealtBar>().IsShow());
        Assert.Equal(100, otherLayer.GetCurrentHealt());
    }
}
