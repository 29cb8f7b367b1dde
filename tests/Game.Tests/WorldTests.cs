/*
 * Plays the built level through the test host's scripted input to check enemies, bosses, XP, the
 * skill tree, shrines, the inventory, NPC dialog, the fairy and visual effects. Every test starts
 * with NewGame(), finds scene objects by name, moves the hero with At and advances time with Play
 * commands such as wait, hold, key and click. Assertions then read the singleton managers or
 * private fields through Host.Get. Hero, Shown and Message are shortcuts for the player's
 * transform, an object's active flag and the message box text. Slay is the shared way to kill an
 * enemy with repeated sword swings.
 */
using System;
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;
using Object = UnityEngine.Object;

// Enemies, bosses, XP, skill tree, shrines, inventory, NPCs, fairy, effects, editor helpers.
public class WorldTests : GameTest
{
    static Transform Hero => PlayerMovement.Instance.transform;
    static bool Shown(string name) => Find<Transform>(name).gameObject.activeSelf;
    /// <summary>
    /// Reads the private textMain field of the MSGBox singleton, which holds the text of the latest
    /// message shown.
    /// </summary>
    static string Message => Host.Get<TextMeshProUGUI>(MSGBox.Instance, "textMain").text;

    // The player keeps stepping up to the enemy and swinging the sword.
    static void Slay(HealtController enemy)
    {
        // The hero is placed 2.3 units left of the enemy before each swing, so a fleeing or
        // knocked-back enemy is caught again. There are at most 40 swings of 30 frames each. The
        // loop stops as soon as Unity's bool conversion reports the enemy destroyed.
        for (int i = 0; i < 40 && enemy; i++) { At(enemy.transform.position.x - 2.3f); Play("mouse 0", "wait 30"); }
        Assert.True(enemy == null);
    }

    // Animation events (the art is missing) are called as the clips would. The shooter's and the ghost's
    // projectile hurts the player, and the jumper only where it lands.
    [Theory]
    [InlineData(typeof(EnemyPatrol), "EnemyPatrol", 4, "")]
    [InlineData(typeof(EnemyPatrol), "ShootingPatrol", 5, "")]
    [InlineData(typeof(EnemyPatrol), "JumpingPatrol", 3.5f, "")]
    [InlineData(typeof(EnemyPatrol), "Skeleton", 4, "DistanceAttackSkeleton")]
    [InlineData(typeof(SlimeEnemy), "Slime", 1, "")]
    [InlineData(typeof(DashEnemy), "DashSpider", 4, "")]
    [InlineData(typeof(InsectEnemy), "Insect", 3, "")]
    [InlineData(typeof(InsectEnemy), "Ghost", 4, "")]
    [InlineData(typeof(KnightEnemy), "KnightEnemy", 3, "Charge CanTakeDamage")]
    [InlineData(typeof(FinalEnemy), "FinalBoss", 6, "")]
    public void EnemyHurtsTheNearPlayerAndDiesToTheSword(Type type, string name, float dx, string animationEvents)
    {
        NewGame();
        var enemy = Find<HealtController>(name);
        var health = Hero.GetComponent<HealtController>();
        At(enemy.transform.position.x - dx);
        Play("wait 60");
        // Each space-separated name is invoked by reflection on the first MonoBehaviour in the
        // enemy's hierarchy that is an instance of the given type. An empty string calls nothing.
        foreach (string e in animationEvents.Split(' ', StringSplitOptions.RemoveEmptyEntries)) Host.Call(enemy.GetComponentsInChildren<MonoBehaviour>().First(type.IsInstanceOfType), e);
        // Waits up to 15 rounds of 20 frames for any damage, leaving early once health drops below
        // 100.
        for (int i = 0; i < 15 && health.GetCurrentHealt() == 100; i++) Play("wait 20");
        Assert.True(health.GetCurrentHealt() < 100);
        Slay(enemy);
    }

    [Fact]
    public void KnightArenaClosesWithFightMusicAndLasersAndTheMainBossDeathPlaysTheEnd()
    {
        NewGame();
        var knight = Find<HealtController>("Knight");
        var health = Hero.GetComponent<HealtController>();
        // A laser beam hurts on entry and again only after its interval.
        At(297);
        // After 12 frames one beam hit has landed (100 to 90). The next 40 frames pass the beam's
        // interval, giving a second hit to 80.
        Play("wait 12");
        Assert.Equal(90, health.GetCurrentHealt());
        Play("wait 40");
        Assert.Equal(80, health.GetCurrentHealt());
        At(303);
        Play("wait 30");
        Assert.True(Shown("ArenaWallLeft") && Shown("ArenaWallRight"));
        // On the persistent music object, go is false while the arena fight runs, and it is
        // checked true again once the knight is slain.
        Assert.False(DontDestroyThis1.Instance.go);
        Assert.Equal("BackgroundSoundFirstBossFightLife", DontDestroyThis1.Instance.GetComponent<AudioSource>().clip.name);
        Assert.True(health.GetCurrentHealt() < 100);
        // A swing into the raised shield pushes the player back.
        Play("mouse 0", "wait 30");
        Assert.True(Hero.position.x < 301);
        // A push that kills leaves the player where they fell, with `a` held and the sword clicked, until Respawn.
        Play("hold a", "wait 5");
        // With only 5 health left, the knight's knockback call below is the push that kills.
        health.SetHealt(5);
        knight.GetComponent<KnightController>().KnockBackPlayer();
        Play("wait 60");
        float fell = Hero.position.x;
        Play("mouse 0", "wait 60");
        Assert.Equal(fell, Hero.position.x, 2);
        Assert.False(Hero.GetComponent<AbilityController>().CanMove);
        Play("release a", "click Respawn");
        float respawned = Hero.position.x;
        Play("hold d", "wait 30", "release d");
        // Moving more than a unit in 30 frames shows control has come back after Respawn.
        Assert.True(Hero.position.x > respawned + 1);
        Slay(knight);
        Assert.False(Shown("ArenaWallLeft") || Shown("ArenaWallRight"));
        Assert.True(DontDestroyThis1.Instance.go);

        var boss = Find<MainBossEnemy>("MainBoss");
        // Health is raised back up so the dash's damage can be read off the asserted 85 as 15.
        health.AddHeal(100);
        At(385);
        Play("wait 60");
        // DashStart is invoked by reflection, the way an animation event would call it.
        Host.Call(boss, "DashStart");
        Play("wait 60");
        Assert.Equal(85, health.GetCurrentHealt());
        Slay(boss.GetComponent<HealtController>());
        // The main boss's death turns isCutScene on. After 250 frames the DeathScreen's private
        // parent object is active.
        Assert.True(SaveManager.Instance.isCutScene);
        Play("wait 250");
        Assert.True(Host.Get<GameObject>(DeathScreen.Instance, "parent").activeSelf);
    }

    // A boss's ground effect put over a pit stays where it is instead of searching below for ever.
    [Fact]
    public async System.Threading.Tasks.Task GroundEffectsWithNoGroundBelowStayWhereTheyArePut()
    {
        NewGame();
        // Both objects sit at y -50 over nothing, and their mask holds only GroundLayer, so no
        // ground lies below them.
        var beam = Add<DetectGoundFinalBossEffect>(Obj("Beam", 10, -50), ("grondLayer", Mask(GroundLayer)));
        var shadow = Add<FindGroundScript>(Obj("Shadow", 10, -50), ("grondLayer", Mask(GroundLayer)));
        // The frame runs on a worker task and races a 5 s delay. If either script kept searching
        // downward, the frame would not finish and WhenAny would return the delay, failing
        // Assert.Same.
        var frame = System.Threading.Tasks.Task.Run(() => Play("wait 1"));
        Assert.Same(frame, await System.Threading.Tasks.Task.WhenAny(frame, System.Threading.Tasks.Task.Delay(5000)));
        Assert.Equal(-50, beam.transform.position.y);
        Assert.Equal(-50, shadow.transform.position.y);
    }

    // 90 XP before the kill, so the 2-4 orbs of 10 XP it drops make the level.
    [Fact]
    public void DeadEnemyDropsXPOrbsThatFlyToThePlayerAndMakeALevel()
    {
        NewGame();
        LevelSystem.Instance.AddXP(90);
        var enemy = Find<HealtController>("EnemyPatrol");
        Slay(enemy);
        var orbs = Object.FindObjectsOfType<AddXPPoints>().Where(o => o.name == "XP(Clone)").ToList();
        Assert.InRange(orbs.Count, 2, 4);
        Play("wait 120");
        Assert.All(orbs, o => Assert.True(o == null));
        Assert.Equal(1, LevelSystem.Instance.currentLevel);
        // The first 10 XP dropped completes level 0 (90 + 10 = 100). With three orbs, for example,
        // 3 × 10 - 10 = 20 XP is left on level 1.
        Assert.Equal(orbs.Count * 10 - 10, LevelSystem.Instance.currentXP);
        Assert.Equal(1, GameManager.Instance.SkillPoints);
        // The SkillPointsScript singleton holds one child object, matching the single point
        // earned.
        Assert.Equal(1, SkillPointsScript.Instance.transform.childCount);
    }

    [Fact]
    public void KOpensTheSkillTreeWithTimeStoppedItsButtonsShowTheirCardAndZZoomsOutInTheForest()
    {
        NewGame();
        Play("key k");
        Assert.True(Shown("SkillTreePanel"));
        // Time is stopped while the panel is open and is back at 1 once K closes it.
        Assert.Equal(0, Time.timeScale);
        // Hovering the Combo button fills the card with its name and price; leaving it hides the
        // card again.
        Play("enter Combo");
        Assert.True(Shown("CardParent"));
        Assert.Equal("Kombo", Find<TextMeshProUGUI>("AbilityName").text);
        Assert.Equal("Cena: 2", Find<TextMeshProUGUI>("AbilityPrice").text);
        Play("exit Combo", "key k", "wait 30");
        Assert.False(Shown("CardParent"));
        Assert.False(Shown("SkillTreePanel"));
        Assert.Equal(1, Time.timeScale);

        var lens = Find<CinemachineVirtualCamera>("CM vcam1");
        Play("key z", "wait 30");
        // Z gives an orthographic size of 10 in the village, while in the Forest scene it gives
        // 15.
        Assert.Equal(10, lens.m_Lens.OrthographicSize);
        LevelManager.Instance.LoadScene("Forest");
        Play("wait 60", "key z", "wait 30");
        Assert.Equal(15, Find<CinemachineVirtualCamera>("CM vcam1").m_Lens.OrthographicSize);
    }

    // Holding a skill tree button for its charge and a second buys the ability, if the points and the jump order allow.
    [Theory]
    [InlineData("Magnet", 0, false, 0, "Nemáš dostatek bodů")]
    [InlineData("Magnet", 1, false, 0, "Získal jsi novou schopnost\n<U>Magnet</U>")]
    [InlineData("DoubleJump", 5, true, 5, "Nemáš dostatek bodů nebo navlastníš předchozí úroveň")]
    [InlineData("TripleJump", 5, false, 5, "Nemáš dostatek bodů nebo navlastníš předchozí úrovňe")]
    [InlineData("DoubleJump", 5, false, 3, "Získal jsi novou schopnost\n<U>Dvojskok</U>")]
    public void HoldingAnAbilityButtonBuysItForSkillPointsInJumpOrder(string ability, int points, bool noOneJump, int left, string message)
    {
        NewGame();
        GameManager.Instance.SkillPoints = points;
        // Locking OneJump blocks DoubleJump. TripleJump fails even with OneJump unlocked, because
        // DoubleJump is still locked after NewGame.
        Assets.OneJump.unlocked = !noOneJump;
        // The button is held down for 140 frames before it is released.
        Play("key k", "down " + ability, "wait 140", "up " + ability);
        Assert.Equal(left, GameManager.Instance.SkillPoints);
        // The ability is unlocked exactly when points went down, for example 1 to 0 for Magnet and
        // 5 to 3 for DoubleJump.
        Assert.Equal(left < points, Assets.Abilities.First(a => a.Id == ability).unlocked);
        Assert.Equal(message, Message);
    }

    // The jump pickup at x=3 was walked into at the start; the shrine wants E, and the save keeps it taken.
    [Fact]
    public void EAtTheShrineUnlocksDashWhichTheSaveKeeps()
    {
        NewGame();
        Assert.True(Assets.OneJump.unlocked);
        Assert.DoesNotContain(Object.FindObjectsOfType<GiveNewAbility>(), g => g.name == "JumpPickup");
        var id = Find<UniqueID>("Shrine");
        At(63);
        Play("wait 5");
        Assert.True(Find<TextMeshPro>("ShrineText").gameObject.activeSelf);
        Assert.False(Assets.Dash.unlocked);
        Play("key e");
        Assert.True(Assets.Dash.unlocked);
        Assert.Equal("Získal jsi novou schopnost\n<U>Úskok</U>", Message);

        Play("click MsgOk", "wait 70", "key escape", "click MainMenu", "wait 10", "click Continue", "wait 60");
        // Continue reloads the scene, so the Shrine found now is a different object. That scene
        // has no GiveNewAbility named Shrine, so the shrine cannot be taken twice.
        Assert.True(Find<UniqueID>("Shrine") != id);
        Assert.DoesNotContain(Object.FindObjectsOfType<GiveNewAbility>(), g => g.name == "Shrine");
    }

    [Fact]
    public void CrystalsFlyIntoOneStackWhoseSlotShowsTheItemCardAndIsSaved()
    {
        NewGame();
        var crystal = Find<ItemOnGround>("Crystal").gameObject;
        // A second crystal is cloned at x 79, so the walk from x 76 collects two crystals that
        // merge into one stack of 2.
        Object.Instantiate(crystal, new Vector3(79, 0.5f, 0), Quaternion.identity);
        At(76);
        Play("wait 120");
        Assert.Equal(2, Assert.Single(InventoryManager.Instance.Items).amount);
        // The save keeps each inventory stack as a JSON string, and its single entry carries the
        // amount 2.
        Assert.Contains("\"amount\":2", Assert.Single(SaveManager.Instance.data.ItemsInInventory));
        Play("click Inventory");
        Assert.True(Shown("InventoryPanel"));
        var slot = Assert.Single(InventoryManager.Instance.ItemsUI);
        Play("enter " + slot.name);
        Assert.True(Shown("ItemInfoWindow"));
        Assert.Equal("Krystal", Find<TextMeshProUGUI>("ItemName").text);
        Assert.Equal("2", Find<TextMeshProUGUI>("ItemAmount").text);
        Play("exit " + slot.name, "click Inventory");
        Assert.False(Shown("InventoryPanel"));

        // Continued after a restart, the saved stack has its slot before any new item comes in.
        Play("key escape", "click MainMenu", "wait 10");
        Restart();
        Play("click Continue", "wait 60", "click Inventory");
        var shown = Assert.Single(InventoryManager.Instance.ItemsUI).GetComponent<ItemSlot>();
        // itemName and itemAmount are private fields on ItemSlot, read through Host.Get.
        Assert.Equal(("Krystal", "2"), (Host.Get<TextMeshProUGUI>(shown, "itemName").text, Host.Get<TextMeshProUGUI>(shown, "itemAmount").text));
    }

    // The level's NPC talks as it is; made the witch, it plays her cutscene once, whose signal dissolves her.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NearTheNpcTheDialogTypesEachSentenceAndTheWitchPlaysHerCutsceneOnce(bool witch)
    {
        NewGame();
        // isWitch is a private field, set by reflection before the hero comes near the NPC.
        Host.Set(Find<NPCController>("NPC"), "isWitch", witch);
        // The WitchBody carries a DissolveEffect. In the witch case Dissolve is called after the
        // dialog and the body must be destroyed within 130 frames, while in the other case it must
        // survive.
        var body = Add<DissolveEffect>(Obj("WitchBody", 50, 1), ("material", new Material()));
        var text = Find<TextMeshProUGUI>("DialogText");
        At(48);
        Play("wait 10");
        // After 10 frames only part of the first sentence is typed: a prefix of 2 to 9 characters,
        // with Next still hidden.
        Assert.True("Vítej, poutníku.".StartsWith(text.text) && text.text.Length is > 1 and < 10);
        Assert.False(Shown("Next"));
        Play("wait 20");
        Assert.Equal("Vítej, poutníku.", text.text);
        Play("click Next", "mouse 0");
        Assert.Equal("Za vesnicí číhají nestvůry. Dávej na sebe pozor!", text.text);
        Play("click Next");
        Assert.False(Shown("DialogPanel"));
        Assert.Equal(witch, SaveManager.Instance.isCutScene);
        Assert.Equal(witch, SaveManager.Instance.data.witchIsCompleted);
        if (witch) body.Dissolve();
        Play("wait 130");
        Assert.False(SaveManager.Instance.isCutScene);
        Assert.Equal(witch, body == null);

        // Walking out of range and back opens the dialog again.
        Play("hold a", "wait 30", "release a", "hold d", "wait 25", "release d", "wait 10");
        Assert.True(Shown("DialogPanel"));
        Assert.False(Hero.GetComponent<AbilityController>().CanMove);
    }

    // Points 22, 25, 37, 40: the fairy flies through the even point, typing the next text, and rests and saves at the odd one.
    [Fact]
    public void FairyCheckSendsTheFairyThroughTheEvenPointToRestAtTheOddOneWithTheNextTextTyped()
    {
        NewGame();
        var fairy = FairyController.Instance.transform;
        var data = SaveManager.Instance.data;
        // After the walk and the wait, the fairy is somewhere between x 22 and its resting x 24.5.
        // 120 more frames settle it exactly at 24.5.
        Play("hold d", "wait 120", "release d", "wait 85");
        Assert.InRange(fairy.position.x, 22, 24.5f);
        Assert.NotEqual("", Find<TextMeshProUGUI>("FairyText1").text);
        Play("wait 120");
        Assert.Equal(24.5f, fairy.position.x, 2);
        Assert.Equal("Ahoj! Jsem víla a povedu tě. Jdi dál doprava.", Find<TextMeshProUGUI>("FairyText1").text);
        Assert.Equal("", Find<TextMeshProUGUI>("FairyText2").text);
        // The save holds the fairy's check and text indexes, its position as JSON and the passed
        // check's scene-qualified ID among the destroyed checks.
        Assert.Equal((1, 1), (data.currentFairyCheck, data.currentFairyText));
        Assert.Equal(JsonUtility.ToJson(fairy.position), data.fairyPosition);
        Assert.Contains("VillageLife/FairyCheck1", data.destroyedChecksFairy);
    }

    [Fact]
    public void BackgroundLayersFollowTheCameraBloodFadesADeathRipplesTheLampLightsNearAndTheVaseExplodes()
    {
        NewGame();
        var cam = Find<Camera>("Main Camera").transform;
        var layers = new[] { 1, 2, 3 }.Select(i => Find<ParallaxLayer>("BackgroundLayer" + i)).ToArray();
        float cam0 = cam.position.x;
        Play("hold d", "wait 60", "release d", "wait 30");
        float moved = cam.position.x - cam0;
        Assert.True(moved > 5);
        // Each layer's x must equal its parallaxFactor times the camera's travel, so the test
        // expects every layer to start at x 0.
        foreach (var l in layers) Assert.Equal(l.parallaxFactor * moved, l.transform.position.x, 2);

        At(172.5f);
        Play("mouse 0", "wait 5");
        var blood = Object.FindObjectOfType<Blood>().GetComponent<SpriteRenderer>();
        // Alpha is 255 just after the hit and 251 after 120 more frames, so the blood fades only
        // slowly.
        Assert.Equal(255, ((Color32)blood.color).a);
        Play("wait 120");
        Assert.Equal(251, ((Color32)blood.color).a);

        // The enemy's death ripples: its strength grows over several frames up to the maximum.
        Slay(Find<HealtController>("EnemyPatrol"));
        // _Amount is read from the private RippleMaterial right after the kill and must lie
        // between 0.3 and 0.35.
        Assert.InRange(Host.Get<Material>(RipplePostProcessor.Instance, "RippleMaterial").GetFloat("_Amount"), 0.3f, 0.35f);

        var lamp = Find<SpriteRenderer>("Lamp");
        Assert.False(lamp.enabled || lamp.GetComponent<Light2D>().enabled);
        At(6);
        Play("wait 2");
        // Standing at x 6 enables both the lamp's sprite and its Light2D, which were both off
        // before.
        Assert.True(lamp.enabled && lamp.GetComponent<Light2D>().enabled);
        // The vase's animation ticks start.
        var vase = Find<SpriteRenderer>("Vase");
        vase.GetComponent<ExplodeScript>().start = true;
        Play("wait 2");
        Assert.False(vase.enabled);
        // Within two frames of start being set, the vase hides its sprite and spawns four fragment
        // sprites.
        Assert.Equal(4, Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.name.StartsWith("Vase fragment")));
    }

    // The inspector ticks `start` and Unity sends OnValidate.
    [Fact]
    public void EditorHelpersRegenerateUniqueIdsApplyAFontToEveryTextAndSpaceBossEffects()
    {
        NewGame();
        var font = new TMP_FontAsset();
        var row = new[] { Obj("A"), Obj("B"), Obj("C") }.Select(o => o.transform).ToList();
        var helpers = Obj("Helpers", 10, 2);
        Add<TestingScript>(helpers, ("start", true));
        Add<ForEasyWork>(helpers, ("font", font), ("start", true));
        Add<EffectsBossScript>(helpers, ("spacing", 2f), ("transforms", row), ("start", true));
        // OnValidate is invoked by reflection on every MonoBehaviour under the helpers object,
        // each with start already ticked.
        foreach (var helper in helpers.GetComponentsInChildren<MonoBehaviour>()) Host.Call(helper, "OnValidate");

        // After regeneration no UniqueID in the scene still has an ID starting with VillageLife/.
        Assert.DoesNotContain(Object.FindObjectsOfType<UniqueID>(), u => u.ID.StartsWith("VillageLife/"));
        Assert.All(Object.FindObjectsOfType<TMP_Text>(true), t => Assert.Same(font, t.font));
        // With spacing 2 counted from the helper's x of 10, the three transforms are laid out at
        // 10, 12 and 14.
        Assert.Equal(new[] { 10f, 12f, 14f }, row.Select(t => t.position.x));
    }
}
