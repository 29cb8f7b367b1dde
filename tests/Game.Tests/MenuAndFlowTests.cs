/*
 * Plays the whole game through typed commands and key presses, and checks the menus, saving, scene
 * changes, pause, sound and HUD counters. Most tests start from StartGame or NewGame, place the
 * player with At and then wait frames. Save checks read SaveGame.sav in this test's own folder
 * with BinaryFormatter, the same way Write plants a save before the game starts. Restart keeps
 * that folder, so a save made before it is the one Continue reads.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The main menu and its settings, the save file, the scene flow, the pause menu, sound and the HUD counters.
public class MenuAndFlowTests : GameTest
{
    string SavePath => Path.Combine(dataDir, "SaveGame.sav");
    static string Scene => SceneManager.GetActiveScene().name;
    static AudioSource Music => DontDestroyThis.Instance.GetComponent<AudioSource>();
    /// <summary>
    /// Inactive objects are searched too; a name with no match leaves Array.Find at null, so
    /// .gameObject throws instead of returning null.
    /// </summary>
    static GameObject Find(string name) => System.Array.Find(Object.FindObjectsOfType<Transform>(true), t => t.name == name).gameObject;

    /// <summary>
    /// Both handle the save as one whole Data object, so a test can plant a single field, as the
    /// version test does, and leave the rest at their defaults.
    /// </summary>
    Data Saved() { using var f = File.OpenRead(SavePath); return (Data)new BinaryFormatter().Deserialize(f); }
    void Write(Data d) { using var f = File.Create(SavePath); new BinaryFormatter().Serialize(f, d); }

    [Fact]
    public void MenuOpensSettingsEscapeReturnsAndNewGameStartsVillageLifeWithTheTimer()
    {
        StartGame();
        // A save made first gives NewGame a file to remove, and the File.Exists check further down
        // relies on that.
        SaveManager.Instance.Save();
        Play("click Settings");
        Assert.True(Find("Setting").activeSelf);
        Assert.False(Find("Menu").activeSelf);
        Key(KeyCode.Escape);
        Assert.True(Find("Menu").activeSelf);
        Assert.False(Find("Setting").activeSelf);

        Play("click NewGame", "wait 5");
        Assert.Equal("VillageLife", Scene);
        Assert.False(File.Exists(SavePath));
        Assert.True(Timer.Instance.timeValue > 0);
    }

    [Theory]
    [InlineData("Quit", true)]
    [InlineData("QuitNoSave", false)]
    public void QuitSavesUnlessQuitWithoutSaving(string button, bool saved)
    {
        StartGame();
        // Forty frames let the quit path finish before QuitRequested and the save file are
        // checked.
        Play("click " + button, "wait 40");
        Assert.True(Host.QuitRequested);
        Assert.Equal(saved, File.Exists(SavePath));
    }

    [Fact]
    public void SettingsTabsVolumeResolutionAndFullScreen()
    {
        StartGame();
        Play("click Settings", "click Zvuk");
        Assert.True(Find("ZvukPanel").activeSelf);
        Assert.False(Find("ObrazPanel").activeSelf || Find("OvladaniPanel").activeSelf);
        // The slider value is stored unchanged in PlayerPrefs, while the music source's own volume
        // is checked separately, at 0.5 after 60 frames.
        Play("slider Volume -30", "wait 60");
        Assert.Equal(-30, PlayerPrefs.GetFloat("volume"));
        Assert.Equal(0.5f, Music.volume, 3);

        Play("click Obraz", "click NextResolution");
        Assert.Equal("1280x720", Find("Resolution").GetComponent<TextMeshProUGUI>().text);
        // From the starting entry, Next shows 1280x720, and two Previous clicks end one step
        // before the start, at 1600x900; the width check shows that this choice is also applied to
        // the screen.
        Play("click PreviousResolution", "click PreviousResolution");
        Assert.Equal("1600x900", Find("Resolution").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(1600, Screen.currentResolution.width);
        Play("toggle FullScreen off");
        Assert.False(Screen.fullScreen);
    }

    [Fact]
    public void ProgressSavedOnQuitIsPutBackByContinue()
    {
        NewGame();
        // The player waits first at x = 10 and then at 65. After Continue the player stands at x =
        // 10, not at 65 where the game was quit, yet the Dash unlock taken at 65 is kept.
        At(10);
        Play("wait 5");
        At(65);
        Play("wait 5", "key e", "click MsgOk");
        Assert.True(Assets.Dash.unlocked);
        Application.Quit();

        Restart();
        // Restart clears the unlock in memory, so the later true can only come from the loaded
        // save.
        Assert.False(Assets.Dash.unlocked);
        Play("click Continue", "wait 5");
        Assert.Equal("VillageLife", Scene);
        Assert.Equal(new Vector3(10, 1, 0), PlayerMovement.Instance.transform.position);
        Assert.True(Assets.Dash.unlocked);
    }

    [Theory]
    [InlineData("0.9", true)]
    [InlineData("1.0", false)]
    public void ASaveOfAnotherVersionShowsTheWarningInTheMenu(string version, bool warned)
    {
        // Only the version is set; 0.9 must bring up BadVersion with that version in brackets,
        // while 1.0 leaves it hidden.
        Write(new Data { VersionGameSave = version });
        StartGame();
        GameObject warning = Find("BadVersion");
        Assert.Equal(warned, warning.activeSelf);
        if (warned) Assert.Contains("(0.9)", warning.GetComponent<TextMeshProUGUI>().text);
    }

    [Theory]
    [InlineData(0, "VillageLife")]
    [InlineData(1, "VillageDeath")]
    [InlineData(2, "Forest")]
    [InlineData(3, "Cave")]
    [InlineData(4, "City")]
    [InlineData(5, "menu")]
    public void ContinueLoadsTheSceneOfTheSavedLevel(int level, string scene)
    {
        StartGame();
        // The level index is saved before Restart, and each index maps to one scene; 5 leads back
        // to the menu.
        SaveManager.Instance.data.level = level;
        SaveManager.Instance.Save();
        Restart();
        Play("click Continue", "wait 2");
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void SceneFlowPlaysEachScenesMusicAndTheCutsceneAndLevelExitsAdvanceTheSave()
    {
        StartGame();
        Assert.Equal("BackgroundSoundMenu", Music.clip.name);
        // The d key is held through the message, so the player is still walking when the cutscene
        // begins.
        Play("click NewGame", "wait 10", "hold d", "click MsgOk", "wait 110", "release d");
        Assert.Equal("BackgroundSoundLifeVillage", Music.clip.name);
        Assert.True(Music.isPlaying && Music.loop);
        Assert.True(SaveManager.Instance.isCutScene);
        // Walking when the cutscene starts, the player stops for it.
        Assert.InRange(PlayerMovement.Instance.transform.position.x, 0, 5);
        Play("wait 120");
        Assert.False(SaveManager.Instance.isCutScene);

        // Going to x = 490 leads to VillageDeath, and x = 470 there, with e and a long wait, leads
        // to Forest; the saved level goes from 1 to 2 along the way.
        At(490);
        Play("wait 5", "click MsgOk", "wait 60");
        Assert.Equal("VillageDeath", Scene);
        Assert.Equal(1, Saved().level);
        Assert.Equal("BackgroundSoundDeathVillage", Music.clip.name);

        At(470);
        Play("wait 5", "key e", "wait 965");
        Assert.Equal("Forest", Scene);
        Assert.Equal(2, Saved().level);
        Assert.Equal("BackgroundSoundForest", Music.clip.name);
    }

    [Fact]
    public void EndRunsTheCreditsWhichStopTheTimerAndEReturnsToTheMenuWithoutTheSave()
    {
        NewGame();
        // A save made here gives the credits' return to the menu a file to remove.
        SaveManager.Instance.Save();
        At(140);
        Play("wait 30", "click End", "wait 60");
        Assert.Equal("Subtitles", Scene);
        Assert.Equal("BackgroundSoundSubtitles", Music.clip.name);
        Assert.True(Find("Credits").transform.position.y > -9);
        float time = Timer.Instance.timeValue;
        // The timer value at the credits is written to PlayerPrefs and then stays the same through
        // 30 more frames.
        Assert.Equal(time, PlayerPrefs.GetFloat("timer"));
        Play("wait 30");
        Assert.Equal(time, Timer.Instance.timeValue);

        Play("key e", "wait 2");
        Assert.Equal("menu", Scene);
        Assert.False(File.Exists(SavePath));
    }

    [Fact]
    public void F9AndOLoadTheTutorialWithTheFreeAbilitiesAndTenSkillPointsAndNoSaveOnQuit()
    {
        NewGame();
        Play("key f9", "wait 2");
        Assert.Equal("TutorialScene", Scene);
        Assert.True(Assets.Dash.unlocked && Assets.Blink.unlocked);
        Assert.False(Assets.DoubleJump.unlocked);
        Assert.Equal(10, GameManager.Instance.SkillPoints);

        // The count is lowered here so that reloading with o can be seen to reset it to 10.
        GameManager.Instance.SkillPoints = 3;
        Play("key o", "wait 2");
        Assert.Equal("TutorialScene", Scene);
        Assert.Equal(10, GameManager.Instance.SkillPoints);
        // Quitting from the tutorial must leave no save file behind.
        Application.Quit();
        Assert.False(File.Exists(SavePath));
    }

    [Fact]
    public void EscapeOrPPausesOpensSettingsAndMainMenuSaves()
    {
        NewGame();
        At(10);
        Play("wait 5");
        Key(KeyCode.Escape);
        Assert.True(Find("PauseMenu").activeSelf);
        // Pausing sets Time.timeScale to 0 and P toggles it back to 1; Escape from the pause
        // settings returns to the pause menu with time still stopped.
        Assert.Equal(0, Time.timeScale);
        Key(KeyCode.P);
        Assert.False(Find("PauseMenu").activeSelf);
        Assert.Equal(1, Time.timeScale);

        Key(KeyCode.P);
        Play("click PauseSettings");
        Assert.True(Find("PauseSettingsPanel").activeSelf);
        Key(KeyCode.Escape);
        Assert.True(Find("PauseMenu").activeSelf);
        Assert.Equal(0, Time.timeScale);

        Play("click MainMenu", "wait 2");
        Assert.Equal("menu", Scene);
        // Going to the main menu puts time back to 1 and writes a save whose checkPoint is set.
        Assert.Equal(1, Time.timeScale);
        Assert.NotEqual("", Saved().checkPoint);
    }

    [Fact]
    public void ChargeSoundFollowsThePlayerUntilTheShotAndRocksSoundAtTheCrumblingPlatform()
    {
        NewGame();
        Assets.ChargeAttack.unlocked = true;
        // Holding mouse button 1 with ChargeAttack unlocked starts the charge sound, which is kept
        // in SoundManager.audioPlay under its Sound key; moving the player then shows that the
        // source moves with it.
        Play("mousehold 1", "wait 5");
        AudioSource charge = SoundManager.Instance.audioPlay[Sounds.Sound.PlayerChargeAttack];
        Assert.True(charge.isPlaying);
        Assert.Equal(10, charge.maxDistance);
        At(5, 3);
        Play("wait 1");
        Assert.Equal(PlayerMovement.Instance.transform.position, charge.transform.position);
        Play("mouserelease 1", "wait 40");
        // After the shot the key is gone from audioPlay, and the source compares equal to null, as
        // a destroyed Unity object does.
        Assert.False(SoundManager.Instance.audioPlay.ContainsKey(Sounds.Sound.PlayerChargeAttack));
        Assert.True(charge == null);

        At(105, 4);
        Play("wait 30");
        AudioSource rocks = SoundManager.Instance.audioPlay[Sounds.Sound.FallingRocks];
        // At the crumbling platform the rocks sound sits at a fixed point with spatialBlend 1,
        // which makes it fully 3D, and it is gone 90 frames later.
        Assert.Equal(new Vector3(105, 2.75f, 0), rocks.transform.position);
        Assert.Equal(1, rocks.spatialBlend);
        Play("wait 90");
        Assert.True(rocks == null);
    }

    [Fact]
    public void FightMusicFadesInNearTheKnightAndOutWhenItDies()
    {
        NewGame();
        At(300);
        Play("wait 60");
        AudioSource fight = DontDestroyThis1.Instance.GetComponent<AudioSource>();
        Assert.Equal("BackgroundSoundFirstBossFightLife", fight.clip.name);
        // Near the knight the fight clip plays at 0.8 while the main music is at 0; killing the
        // knight through TakeDamage swaps the two volumes back.
        Assert.Equal(0.8f, fight.volume, 3);
        Assert.Equal(0, Music.volume);

        Find("Knight").GetComponent<HealtController>().TakeDamage(999, true, PlayerMovement.Instance.transform);
        Play("wait 100");
        Assert.Equal(0, fight.volume);
        Assert.Equal(0.8f, Music.volume, 3);
    }

    [Fact]
    public void F10ShowsTheFpsCounterAndTheRunTimerCounts()
    {
        NewGame();
        GameObject fps = Find("FPS");
        Assert.False(fps.activeSelf);
        Key(KeyCode.F10);
        Play("wait 60");
        Assert.True(fps.activeSelf);
        // After 60 frames the counter reads 60 FPS, and the same 60 frames add one second to the
        // timer.
        Assert.Equal("60 FPS", fps.GetComponent<TextMeshProUGUI>().text);
        Key(KeyCode.F10);
        Assert.False(fps.activeSelf);

        float time = Timer.Instance.timeValue;
        Play("wait 60");
        Assert.Equal(time + 1, Timer.Instance.timeValue, 2);
        // The first eight characters are compared. The fixed 0 before the digit only matches while
        // the whole seconds are below 10; for example, 4.2 s becomes 5.2 s and gives "00:00:05".
        Assert.Equal("00:00:0" + (int)(time + 1), Timer.Instance.timer[..8]);
    }
}
