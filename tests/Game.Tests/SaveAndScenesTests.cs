/*
 * Checks the save file, scene loading and the level system, using scenes built in code by the test
 * host. Each test first creates the GameManager, SaveManager and LevelSystem singletons through
 * Managers() and steps a frame before it uses their Instance values. The save test writes state,
 * blanks it and then calls Load. The scene test loads a second scene and checks that the managers
 * carry over. The XP test checks what a level-up does to skill points and to the saved record.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The save file, scene loads and the XP levels.
public class SaveAndScenesTests : GameTest
{
    [Fact]
    public void SavedGameIsReadBackFromTheFile()
    {
        GameObject player = null;
        Host.RegisterScene("Level", () =>
        {
            Assets.Register();
            Managers();
            Box("Ground", 0, -0.5f, 40, 1, GroundLayer);
            player = Player(0, 1);
            Add<Checkpoint>(Obj("Checkpoint", 10, 1), ("distanceToGiveCheckpoint", 1.5f));
        });
        // LoadSceneNow runs the registered builder. The player variable is only assigned inside
        // that builder, so it stays null until this call.
        Host.LoadSceneNow("Level");
        Host.Frame();
        var save = SaveManager.Instance;
        var abilities = player.GetComponent<AbilityController>();
        var health = player.GetComponent<HealtController>();

        // Two skill points at level 2, the checkpoint walked past, a hurt player, the combo bought.
        GameManager.Instance.SkillPoints = 2;
        LevelSystem.Instance.SetCurrent(2, 30);
        Host.SetKey(KeyCode.D, true);
        // Holding D for 1.5 s walks the player past the checkpoint at x 10, which triggers within
        // 1.5 units. The position restored later is therefore x 10, not wherever the walk ended.
        Host.Seconds(1.5f);
        Host.SetKey(KeyCode.D, false);
        // Health is written straight into the save record under the player's UniqueID string,
        // which is the key the later Load reads health back from.
        save.data.healths[player.GetComponent<UniqueID>().ToString()] = 40f;
        abilities.ComboItem.unlocked = true;
        abilities.UpdateAbilities();
        Host.Frame();
        save.Save();

        // Load starts from a blank record with every ability locked, so all that comes back is read from the file.
        GameManager.Instance.SkillPoints = 0;
        LevelSystem.Instance.SetCurrent(0, 0);
        // Putting the player back at x 0 means the x 10 asserted after Load can only come from the
        // saved checkpoint.
        player.transform.position = new Vector3(0, 1, 0);
        save.Load();

        Assert.Equal(2, GameManager.Instance.SkillPoints);
        Assert.Equal(2, LevelSystem.Instance.currentLevel);
        Assert.Equal(30, LevelSystem.Instance.currentXP);
        Assert.Equal(new Vector3(10, 1, 0), player.transform.position);
        Assert.Equal(40, health.GetCurrentHealt());
        Assert.True(abilities.ComboItem.unlocked);
        Assert.False(abilities.MagnetItem.unlocked);

        // The loaded health is the one a hit starts from.
        health.TakeDamage(10, false, player.transform);
        // The second lets the hit apply. The expected 30 is 40 - 10, so the damage started from
        // the loaded 40, not from full health.
        Host.Seconds(1);
        Assert.Equal(30, health.GetCurrentHealt());
    }

    [Fact]
    public void LoadSceneKeepsTheManagersAndReplacesTheRest()
    {
        GameObject first = null, second = null;
        Host.RegisterScene("First", () => { Managers(); first = Obj("FirstOnly"); });
        Host.RegisterScene("Second", () => { Managers(); second = Obj("SecondOnly"); });
        Host.LoadSceneNow("First");
        Host.Frame();
        var game = GameManager.Instance;
        var save = SaveManager.Instance;

        LevelManager.Instance.LoadScene("Second");
        Host.Frame();

        Assert.Equal("Second", SceneManager.GetActiveScene().name);
        Assert.True(first == null);
        Assert.True(second != null);
        Assert.True(game != null && save != null);
        // Comparing with a one-element array proves there is exactly one GameManager and one
        // SaveManager after the load, and that each is the same instance as before.
        Assert.Equal(new[] { game }, Object.FindObjectsOfType<GameManager>());
        Assert.Equal(new[] { save }, Object.FindObjectsOfType<SaveManager>());
    }

    [Fact]
    public void XPCrossingALevelGivesOneSkillPointAndIsSaved()
    {
        Host.Build(Managers);
        Host.Frame();
        // 60 XP alone gives no point. A second 60 makes 120, and the asserted level 1 with 20 XP
        // left means level 0 took 100.
        LevelSystem.Instance.AddXP(60);
        Host.Frame();
        Assert.Equal(0, GameManager.Instance.SkillPoints);

        LevelSystem.Instance.AddXP(60);
        Host.Frame();
        Assert.Equal(1, GameManager.Instance.SkillPoints);
        var data = SaveManager.Instance.data;
        Assert.Equal(1, data.currentLevelInLevelSystem);
        Assert.Equal(20, data.currentXPInLevelSystem);
        Assert.Equal(1, data.skillPoints);
    }
}
