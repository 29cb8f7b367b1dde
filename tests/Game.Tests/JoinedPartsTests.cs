/*
 * Checks three parts that work together in small built scenes. A pushable block is latched with E
 * and let go with Space, and Walk holds a key for a time and then lets two frames pass. XP orbs
 * are drawn in by the magnet ability and taken by the Collector. The HUD row of skill point icons
 * is kept in step with GameManager.SkillPoints.
 */
using UnityEngine;
using Xunit;

// Pushing a block, the XP magnet, and the HUD's skill point icons.
public class JoinedPartsTests : GameTest
{
    [Fact]
    public void EJoinsABlockThatThenMovesWithThePlayerUntilSpace()
    {
        GameObject player = null, block = null;
        Host.Build(() =>
        {
            Managers();
            Box("Ground", 0, -0.5f, 60, 1, GroundLayer);
            player = Player(0, 1);
            block = Box("PushBlock", 3, 0.5f, 1, 1, PushableLayer);
            block.tag = "OnPush";
            Add<Rigidbody2D>(block, ("mass", 3f), ("constraints", RigidbodyConstraints2D.FreezeRotation));
            Add<FixedJoint2D>(block);
        });
        Walk(KeyCode.D, 0.5f);
        // The block's left face is at 3 - 0.5 = 2.5 and the capsule's half width is 0.4, so the
        // player stops against it at 2.1.
        Assert.Equal(2.1f, player.transform.position.x, 2);
        Key(KeyCode.E);
        Assert.True(player.GetComponent<PushObj>().joinedOnBlock);

        Walk(KeyCode.D, 1);
        float x = block.transform.position.x;
        Assert.True(x > 9);
        // Once joined, the block keeps 0.9 ahead of the player, the capsule's 0.4 plus the block's
        // 0.5, and the block must have passed x = 9.
        Assert.Equal(player.transform.position.x + 0.9f, x, 2);

        Key(KeyCode.Space);
        Assert.False(player.GetComponent<PushObj>().joinedOnBlock);
        Walk(KeyCode.A, 0.5f);
        Assert.Equal(x, block.transform.position.x, 2);
        // After letting go, the block stays where it was, while half a second of walking left must
        // carry the player more than 3.1 units past its joined spot 0.9 behind the block.
        Assert.True(player.transform.position.x < x - 4);
    }

    static void Walk(KeyCode key, float seconds)
    {
        Host.SetKey(key, true);
        Host.Seconds(seconds);
        Host.SetKey(key, false);
        // The two frames after release let the last input settle before any position is read.
        Host.Frames(2);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void MagnetPullsAnOrbFromBeyondTheDefaultRadius(bool magnet)
    {
        GameObject player = null, orb = null;
        Host.Build(() =>
        {
            Managers();
            Box("Ground", 0, -0.5f, 40, 1, GroundLayer);
            player = Player(0, 1);
            orb = Obj("XP", 4, 1);
            orb.layer = CollectableLayer;
            Add<CircleCollider2D>(orb, ("isTrigger", true));
            Add<MagneticObjectOnGround>(orb, ("speed", 10f));
            Add<AddXPPoints>(orb, ("XPToAdd", 30));
        });
        player.GetComponent<AbilityController>().MagnetItem.unlocked = magnet;
        Host.Seconds(1);
        // The orb starts 4 units from the player; only with the magnet has it come closer than x =
        // 3 within the first second.
        Assert.Equal(magnet, orb.transform.position.x < 3);

        // From 1.2 s on every orb flies to the collector, which takes it and its XP.
        Host.Seconds(1);
        // A destroyed orb compares equal to null, and its 30 XP must have reached currentXP.
        Assert.True(orb == null);
        Assert.Equal(30, LevelSystem.Instance.currentXP);
    }

    [Fact]
    public void SkillPointIconsFollowGameManagerSkillPoints()
    {
        Host.Build(Managers);
        Host.Frame();
        Transform row = SkillPointsScript.Instance.transform;

        GameManager.Instance.SkillPoints = 3;
        Host.Frame();
        // The icon count follows SkillPoints both up, to 3, and back down, to 1, one frame after
        // each change.
        Assert.Equal(3, row.childCount);

        GameManager.Instance.SkillPoints = 1;
        Host.Frame();
        Assert.Equal(1, row.childCount);
    }
}
