// The host's part: the level layout used for VillageLife, VillageDeath, Forest, Cave, City and TutorialScene,
// built from the real classes with their fields set as Unity's serializer would; missing art is blank.
using System;
using System.Collections.Generic;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Playables;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Static builder shared by six scenes. Build stores the scene name, then each step reads fields
/// filled by earlier steps, so the order of calls inside Build matters.
/// </summary>
public static class LevelScene
{
    // Ground, Player and Collectable are the layers of Assets' prefabs; SpikeUp puts itself on 17.
    const int Ground = Assets.GroundLayer, PlayerLayer = Assets.PlayerLayer, Collectable = Assets.CollectableLayer,
        Wall = 9, Enemy = 10, Platform = 11, Pushable = 12, Debris = 13;

    /// <summary>
    /// Current scene name. Id, NextLevel and several flags read it, so it must be set before
    /// anything is built.
    /// </summary>
    static string scene;
    /// <summary>
    /// Set by Player(). CameraAndBackground and Stations read it, so Player has to run before them.
    /// </summary>
    static GameObject player;
    /// <summary>
    /// hpText, inventory and fairyTexts are created in Hud and later wired into the player and the
    /// fairy, so Hud runs before Player and Stations.
    /// </summary>
    static TextMeshProUGUI hpText;
    static InventoryManager inventory;
    static TextWriter[] fairyTexts;
    /// <summary>
    /// Filled in Prefabs and read by Bosses.
    /// </summary>
    static GameObject lasers, groundEffect;
    /// <summary>
    /// Both effect rows, shared by MainBossEnemy and FinalEnemy.
    /// </summary>
    static List<GameObject> bossEffects;

    /// <summary>
    /// ORs one bit per layer. Mask(Ground, Wall) with layers 6 and 9 gives 64 | 512 = 576. A call
    /// with no layers gives 0, which matches no layer, and repeating a layer changes nothing.
    /// </summary>
    static LayerMask Mask(params int[] layers)
    {
        int m = 0;
        foreach (int l in layers) m |= 1 << l;
        return m;
    }

    // Fixed ids per scene, so that a save finds the same objects again.
    static UniqueID Id(GameObject go) => Util.Add<UniqueID>(go, ("m_ID", scene + "/" + go.name));

    /// <summary>
    /// Adds a blank SpriteRenderer and returns the same object, so calls can be nested inline.
    /// </summary>
    static GameObject Art(GameObject go)
    {
        Util.Add<SpriteRenderer>(go, ("sprite", Assets.Sprite()));
        return go;
    }

    // A blank sprite with a box collider the size of its scale (platforms measure themselves by scale).
    static GameObject Box(string name, Transform parent, float x, float y, float w, float h, int layer)
    {
        GameObject go = Art(Util.Obj(name, parent, x, y));
        // The layer is set before the collider is added. Callers pass 0, the default layer, for
        // beams, spikes and water.
        go.layer = layer;
        go.transform.localScale = new Vector3(w, h, 1);
        Util.Add<BoxCollider2D>(go);
        return go;
    }

    // A checkpoint with its own id, taken when the player walks past it.
    static void Checkpoint(string name, float x)
    {
        // Root object at height 1. Its id is scene/name, so a save can tell this checkpoint apart
        // from ArenaCheckpoint.
        GameObject checkpoint = Art(Util.Obj(name, null, x, 1));
        Id(checkpoint);
        Util.Add<Animator>(checkpoint);
        Util.Add<Checkpoint>(checkpoint, ("distanceToGiveCheckpoint", 1.5f));
    }

    /// <summary>
    /// The default empty text leaves the label blank until its owner fills it.
    /// </summary>
    static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        var t = Util.Add<TextMeshProUGUI>(Util.Obj(name, parent));
        t.text = text;
        return t;
    }

    /// <summary>
    /// Every HUD button gets an Image, a Button whose click calls onClick, and a ButtonController.
    /// </summary>
    static void Button(string name, Transform parent, Action onClick)
    {
        GameObject go = Util.Obj(name, parent);
        Util.Add<Image>(go);
        Util.Add<Button>(go).onClick.AddListener(onClick);
        Util.Add<ButtonController>(go);
    }

    /// <summary>
    /// Deactivates the object and returns it, so it can be built inline and still start hidden.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static ParticleSystem Particles(string name, Transform parent, float x = 0, float y = 0) =>
        Util.Add<ParticleSystem>(Util.Obj(name, parent, x, y));

    /// <summary>
    /// Exit order between scenes. City leads to Subtitles, and any other name, TutorialScene
    /// included, leads to menu.
    /// </summary>
    static string NextLevel() => scene switch
    {
        "VillageLife" => "VillageDeath",
        "VillageDeath" => "Forest",
        "Forest" => "Cave",
        "Cave" => "City",
        "City" => "Subtitles",
        _ => "menu",
    };

    /// <summary>
    /// Order matters: scene name first, prefabs before anything that uses them, Hud before Player
    /// (hpText, inventory), Player before the camera and stations (player reference, its
    /// GunScript), and Enemies before the tutorial hook that needs the first enemy.
    /// </summary>
    public static void Build(string sceneName)
    {
        scene = sceneName;
        Prefabs();
        // TerrainChecker picks the footstep set whose name is the ground's tag.
        Box("Ground", null, 250, -0.5f, 540, 1, Ground).tag = scene == "Forest" ? "Grass" : scene == "Cave" ? "Stone" : "Dirt";
        // The ground is centred at 250 and is 540 wide, so it spans x -20 to 520 and reaches past
        // both walls at -8 and 505.
        Box("WallLeft", null, -8, 6, 1, 14, Wall);
        Box("WallRight", null, 505, 6, 1, 14, Wall);
        Hud();
        Player();
        CameraAndBackground();
        Stations();
        // Enemies returns the patrol; only the tutorial uses it, through its UniqueID.
        GameObject first = Enemies();
        Bosses();
        if (scene == "TutorialScene")
            Util.Add<TutorialSceneScript>(Util.Obj("Tutorial"), ("enemy", first.GetComponent<UniqueID>()));
    }

    // The level's own prefabs: the charged shot with its lightning parts, the lasers and the boss ground effects.
    static GameObject chargeBullet, enemyBullet, slotPrefab, skillPointPrefab;

    /// <summary>
    /// Creates prefabs through Host.NewPrefab and keeps them in static fields, so it must run
    /// before Hud, Player, Stations and Bosses.
    /// </summary>
    static void Prefabs()
    {
        // The lightning parts are handed to EletricallyBullet only as prefabs, and it gets empty
        // lists for the points and managers it makes.
        GameObject point = Host.NewPrefab("EletricalPoint");
        var eletricPoint = Util.Add<EletricalPoint>(point);
        GameObject arc = Art(Host.NewPrefab("Electric"));
        var electric = Util.Add<Electric>(arc);

        chargeBullet = Art(Host.NewPrefab("ChargeBullet"));
        Util.Add<CircleCollider2D>(chargeBullet).isTrigger = true;
        Util.Add<Rigidbody2D>(chargeBullet).gravityScale = 0;
        Util.Add<Animator>(chargeBullet);
        // The charged shot hits the Enemy layer and stops on Ground or Wall.
        Util.Add<Bullet>(chargeBullet, ("toHit", Mask(Enemy)), ("groundLayer", Mask(Ground, Wall)));
        Util.Add<EletricallyBullet>(chargeBullet, ("enemy", Mask(Enemy)), ("eletricPointPrefab", eletricPoint), ("eletricManagerPrefab", electric),
            ("eletricPoints", new List<EletricalPoint>()), ("eletricManagers", new List<Electric>()), ("timeToDestroy", 3f));

        // The enemies' projectile: it hurts the player and breaks on the ground.
        enemyBullet = Art(Host.NewPrefab("EnemyBullet"));
        Util.Add<CircleCollider2D>(enemyBullet).isTrigger = true;
        Util.Add<Rigidbody2D>(enemyBullet).gravityScale = 0;
        Util.Add<Bullet>(enemyBullet, ("toHit", Mask(PlayerLayer)), ("groundLayer", Mask(Ground, Wall)));

        lasers = Host.NewPrefab("Lasers");
        Util.Add<LasersController>(lasers, ("timeToDestroy", 2f));
        // Two beams at x -3 and 3 inside the lasers prefab. Each is 0.5 wide and 10 tall, centred
        // at y 5, so it spans y 0 to 10. Both start inactive.
        foreach (float x in new[] { -3f, 3f })
        {
            GameObject beam = Box("Beam", lasers.transform, x, 5, 0.5f, 10, 0);
            beam.GetComponent<BoxCollider2D>().isTrigger = true;
            Util.Add<LaserHitting>(beam, ("damage", 10f), ("time", 0.5f));
            beam.SetActive(false);
        }

        // A single beam used as the bosses' ground-effect prefab; the rows below reuse Beam for
        // each of their own beams.
        groundEffect = Host.NewPrefab("BossGroundEffect");
        Beam(groundEffect);
        // Both rows go into bossEffects: the three-beam row at x -2, 0 and 2, and the single beam
        // at 0.
        bossEffects = new List<GameObject> { EffectRow("BossEffectRow", -2, 0, 2), EffectRow("BossEffectSingle", 0) };

        slotPrefab = Host.NewPrefab("ItemSlot");
        var slotIcon = Util.Add<Image>(Util.Obj("Icon", slotPrefab.transform));
        // Slot template for InventoryManager; its name text, amount text and icon are children of
        // the prefab.
        Util.Add<ItemSlot>(slotPrefab, ("itemName", Text("Name", slotPrefab.transform)), ("itemAmount", Text("Amount", slotPrefab.transform)), ("itemIcon", slotIcon));

        skillPointPrefab = Host.NewPrefab("SkillPoint");
        Util.Add<Image>(skillPointPrefab);
    }

    // A beam of the bosses' ground attack: it grows, then its collider (a laser) switches on.
    static void Beam(GameObject go)
    {
        Util.Add<SpriteRenderer>(go, ("sprite", Assets.Sprite()), ("size", Vector2.zero));
        var col = Util.Add<BoxCollider2D>(go);
        // The collider is 1.6 wide and 26 tall, offset up by 13, so its bottom edge sits at the
        // beam's origin and it reaches 26 units above it.
        col.size = new Vector2(1.6f, 26);
        col.offset = new Vector2(0, 13);
        col.isTrigger = true;
        // Disabled at first, so the beam cannot hurt the player before it has grown.
        col.enabled = false;
        Util.Add<BossEffect>(go);
        Util.Add<LaserHitting>(go, ("damage", 10f), ("time", 0.5f));
    }

    // A follow-up effect: beams that drop to the ground, and shadows on the ground removed as the beams grow.
    static GameObject EffectRow(string name, params float[] xs)
    {
        // One beam and one shadow per x, added in the same order, so index i in transforms and in
        // shadows belong to the same spot.
        GameObject row = Host.NewPrefab(name);
        var beams = new List<Transform>();
        var shadows = new List<GameObject>();
        foreach (float x in xs)
        {
            GameObject beam = Util.Obj("Beam", row.transform, x, 0);
            Beam(beam);
            // The beam and its shadow both look only at the Ground layer.
            Util.Add<DetectGoundFinalBossEffect>(beam, ("grondLayer", Mask(Ground)));
            beams.Add(beam.transform);
            GameObject shadow = Art(Util.Obj("Shadow", row.transform, x, 0));
            Util.Add<FindGroundScript>(shadow, ("grondLayer", Mask(Ground)));
            shadows.Add(shadow);
        }
        // A spacing of 2 matches the gap between the xs -2, 0 and 2 of the three-beam row.
        Util.Add<EffectsBossScript>(row, ("spacing", 2f), ("transforms", beams), ("shadows", shadows));
        return row;
    }

    // HUD, pause menu, skill tree, message box, death screen, dialog and inventory.
    static void Hud()
    {
        // Everything in the HUD is parented under this transform.
        Transform hud = Util.Obj("HUD").transform;

        GameObject bar = Util.Obj("HealthBar", hud);
        Util.Add<Slider>(bar);
        // HealtBar gets the Fill child's Image and red as its colour.
        Util.Add<HealtBar>(bar, ("barOnColor", Util.Add<Image>(Util.Obj("Fill", bar.transform))), ("barColor", Color.red));
        // Kept in a field and handed to the player's HealtController as textCurHp.
        hpText = Text("HpText", hud);
        // The level's title fades in on the shared TMP material, then its animation runs.
        var intro = Text("IntroText", hud, scene);
        Util.Add<Animator>(intro.gameObject);
        Util.Add<IntroScript>(intro.gameObject, ("mat", new Material()), ("text", intro), ("start", true));
        // Skill-point icons are copies of skillPointPrefab, so Prefabs must have run.
        Util.Add<SkillPointsScript>(Util.Obj("SkillPoints", hud), ("objs", new List<GameObject>()), ("prefab", skillPointPrefab));
        // Two fairy texts, in the order the fairy types them; FairyText gives each its own id.
        fairyTexts = new[]
        {
            FairyText("FairyText1", hud, "Ahoj! Jsem víla a povedu tě. Jdi dál doprava."),
            FairyText("FairyText2", hud, "Před tebou je vesnice. Promluv si s lidmi."),
        };

        // Pause menu with its own settings panel.
        GameObject pause = Util.Obj("PauseMenuController", hud);
        GameObject menu = Util.Obj("PauseMenu", pause.transform);
        GameObject settingPanel = Util.Obj("PauseSettingsPanel", pause.transform);
        // The Resume, settings and main-menu buttons below call straight into this MenuController,
        // which holds the menu and the settings panel.
        var mc = Util.Add<MenuController>(pause, ("menuParent", menu), ("settingParent", settingPanel));
        Button("Resume", menu.transform, mc.CloseOpenMenu);
        Button("PauseSettings", menu.transform, mc.GoToSetting);
        Button("MainMenu", menu.transform, mc.BackToMainMenu);
        GameObject obraz = Util.Obj("ObrazPanel", settingPanel.transform), zvuk = Util.Obj("ZvukPanel", settingPanel.transform);
        var volume = Util.Add<Slider>(Util.Obj("Volume", zvuk.transform));
        // -80 to 20 is the decibel range of an AudioMixer volume; the slider's value is passed to
        // SetVolume.
        volume.minValue = -80;
        volume.maxValue = 20;
        // The volume slider goes in as distanceSlider. The resolution names and the panel list
        // start empty.
        var settings = Util.Add<SettingController>(settingPanel, ("mainText", Text("Resolution", obraz.transform)), ("resolutionString", new List<string>()),
            ("obraz", obraz), ("zvuk", zvuk), ("ovladani", Util.Obj("OvladaniPanel", settingPanel.transform)), ("all", new List<GameObject>()), ("distanceSlider", volume));
        // audioMixer is assigned as a plain field after the component exists, not through the
        // name-value pairs.
        settings.audioMixer = new AudioMixer();
        volume.onValueChanged.AddListener(settings.SetVolume);
        // The toggle starts from the current full-screen state, so settings show the real mode.
        Util.Add<Toggle>(Util.Obj("FullScreen", obraz.transform), ("m_IsOn", Screen.fullScreen)).onValueChanged.AddListener(settings.SetFullscren);
        Button("PreviousResolution", obraz.transform, settings.PreviousResolution);
        Button("NextResolution", obraz.transform, settings.NextResolution);
        Button("Obraz", settingPanel.transform, settings.Obraz);
        Button("Zvuk", settingPanel.transform, settings.Zvuk);
        Button("Ovladani", settingPanel.transform, settings.Ovladani);
        Button("Back", settingPanel.transform, mc.BackToMenu);
        // Both panels start hidden and open only through MenuController.
        menu.SetActive(false);
        settingPanel.SetActive(false);

        // Skill tree: the card that follows the pointer, and one hold-to-buy button per ability.
        GameObject tree = Util.Obj("SkillTree", hud);
        Util.Add<CanvasGroup>(tree);
        GameObject treePanel = Util.Obj("SkillTreePanel", tree.transform);
        // treePanel, which TreeManager holds, is the parent of every ability button.
        Util.Add<TreeManager>(tree, ("parent", treePanel));
        GameObject card = Util.Obj("AbilityCard", tree.transform);
        Util.Add<RectTransform>(card);
        GameObject cardParent = Util.Obj("CardParent", card.transform), card2Parent = Util.Obj("Card2Parent", card.transform);
        GameObject gif = Util.Obj("Gif", card2Parent.transform);
        Util.Add<VideoPlayer>(gif);
        Util.Add<AbilityCardTargetingMouse>(card, ("nameOfAbilityText", Text("AbilityName", cardParent.transform)),
            ("descriptionOfAbilityText", Text("AbilityDescription", cardParent.transform)), ("priceOfAbilityText", Text("AbilityPrice", cardParent.transform)),
            ("iconOfAbility", Util.Add<Image>(Util.Obj("AbilityIcon", cardParent.transform))), ("gifOfAbility", Util.Add<RawImage>(gif)),
            ("cardParent", cardParent), ("card2Parent", card2Parent), ("cards", new List<GameObject> { Util.Obj("CardFrame", card.transform) }));
        // One button per ability, named by its Id. Assets.Register must have run before Build, or
        // Abilities is unset.
        foreach (AbilityItem a in Assets.Abilities)
        {
            GameObject b = Util.Obj(a.Id, treePanel.transform);
            Util.Add<Slider>(b);
            Particles("Particle", b.transform);
            // canBuy is false for price 0, the shrine abilities. The three flags are true only for
            // the matching shared instance; for example, only the DoubleJump button gets
            // isDobleJump.
            Util.Add<BtnAbilityTree>(b, ("abilityItem", a), ("have", Util.Add<Image>(b)), ("canBuy", a.price != 0),
                ("isDobleJump", a == Assets.DoubleJump), ("isTripleJump", a == Assets.TripleJump), ("isBoostHP", a == Assets.BoostHP));
        }
        treePanel.SetActive(false);

        GameObject msg = Util.Obj("MSGBox", hud);
        GameObject msgBackground = Util.Obj("MsgBackground", msg.transform);
        GameObject msgWindow = Util.Obj("MsgWindow", msgBackground.transform);
        // MSGBox gets the window and its background. The OK button calls DeaactiveMSG, and the
        // background starts hidden.
        var box = Util.Add<MSGBox>(msg, ("textMain", Text("MsgTitle", msgWindow.transform)), ("textDes", Text("MsgText", msgWindow.transform)),
            ("parent", msgWindow), ("parentOFParent", msgBackground));
        Button("MsgOk", msgWindow.transform, box.DeaactiveMSG);
        msgBackground.SetActive(false);

        GameObject death = Util.Obj("DeathScreen", hud);
        Util.Add<CanvasGroup>(death);
        GameObject deathPanel = Util.Obj("DeathPanel", death.transform);
        // Respawn and End both call into the DeathScreen; its panel starts hidden.
        var ds = Util.Add<DeathScreen>(death, ("parent", deathPanel));
        Button("Respawn", deathPanel.transform, ds.CloseScreen);
        Button("End", deathPanel.transform, ds.End);
        deathPanel.SetActive(false);

        GameObject dialog = Util.Obj("Dialog", hud);
        GameObject dialogPanel = Util.Obj("DialogPanel", dialog.transform);
        GameObject next = Util.Obj("Next", dialogPanel.transform);
        // Sentences start empty. The Next button, wired below, calls NextSentence on whatever is
        // loaded later.
        var dl = Util.Add<Dialog>(dialog, ("textDisplay", Text("DialogText", dialogPanel.transform)), ("nextBtn", Util.Add<Button>(next)),
            ("parent", dialogPanel), ("sentences", new string[0]));
        next.GetComponent<Button>().onClick.AddListener(dl.NextSentence);
        Util.Add<ButtonController>(next);
        dialogPanel.SetActive(false);

        GameObject inv = Util.Obj("InventoryUI", hud);
        GameObject invPanel = Util.Obj("InventoryPanel", inv.transform);
        // Kept in a field; the player's Collector gets it as invManager.
        inventory = Util.Add<InventoryManager>(inv, ("ItemContent", Util.Obj("ItemContent", invPanel.transform).transform), ("InventoryItem", slotPrefab));
        var invScript = Util.Add<InventoryScript>(inv, ("inventoryGM", invPanel));
        Button("Inventory", inv.transform, invScript.ToggleInventory);
        invPanel.SetActive(false);
        // The item popup is a separate HUD child; only its window starts hidden.
        GameObject info = Util.Obj("ItemInfo", hud);
        GameObject infoWindow = Util.Obj("ItemInfoWindow", info.transform);
        Util.Add<InfoPopItem>(info, ("itemName", Text("ItemName", infoWindow.transform)), ("itemAmount", Text("ItemAmount", infoWindow.transform)),
            ("itemDescription", Text("ItemDescription", infoWindow.transform)), ("itemIcon", Util.Add<Image>(Util.Obj("ItemIcon", infoWindow.transform))), ("InfoWindow", infoWindow));
        infoWindow.SetActive(false);
    }

    /// <summary>
    /// A HUD text with its own id, returned as the TextWriter the fairy drives.
    /// </summary>
    static TextWriter FairyText(string name, Transform hud, string text)
    {
        GameObject go = Text(name, hud, text).gameObject;
        Id(go);
        return Util.Add<TextWriter>(go, ("speed", 0.03f));
    }

    static void Player()
    {
        // The player is a root object at x 0, y 1, tagged Player and on PlayerLayer.
        player = Art(Util.Obj("Player", null, 0, 1));
        player.tag = "Player";
        player.layer = PlayerLayer;
        Transform p = player.transform;
        var rb = Util.Add<Rigidbody2D>(player);
        // Rotation is frozen so the capsule stays upright.
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        Util.Add<CapsuleCollider2D>(player).size = new Vector2(0.8f, 2);
        Util.Add<Animator>(player);
        var audio = Util.Add<AudioSource>(player);
        var trail = Util.Add<TrailRenderer>(player);
        // The trail starts off; PlayerMovement holds it as tr.
        trail.emitting = false;
        Id(player);

        Transform groundCheck = Util.Obj("GroundCheck", p, 0, 0).transform;
        // The same GunScript goes to PlayerCombat and ComboCharacter, and NoHitZone later finds it
        // with GetComponentInChildren.
        GunScript gun = Util.Add<GunScript>(Util.Obj("PlayerGun", p, 1, 1), ("radius", 1.2f), ("isEnemy", false), ("toHit", Mask(Enemy)));
        ParticleSystem dust = Particles("Dust", p, 0, 0);
        Particles("DustJump", p, 0, 0);
        Particles("DustAir", p, 0, 0);
        Particles("wallDust", p, 0.4f, 1);
        // The list starts empty; the Dirt, Grass, Stone and Wood sets are registered by Assets.
        Util.Add<TerrainChecker>(Util.Obj("TerrainChecker", p, 0, 0.1f), ("ground", Mask(Ground)), ("direction", 0.3f),
            ("terrainFootstepCollections", new List<FootStepCollection>()));
        // A hidden root object, not a child, so it does not move with the player.
        GameObject blinkPreview = Hidden(Art(Util.Obj("BlinkPreview", null, 0, 1)));

        Util.Add<PushObj>(player, ("forceMagnitude", 2f), ("sticky", new PhysicsMaterial2D()), ("push", new PhysicsMaterial2D()),
            ("pushableLayer", Mask(Pushable)), ("radiusCheck", 0.4f), ("checkObj", Util.Obj("PushCheck", p, 0.7f, 0.5f).transform));
        // Each slot gets the shared instance from Assets, the same objects the skill-tree buttons
        // hold.
        Util.Add<AbilityController>(player, ("Glide", true), ("BlinkItem", Assets.Blink), ("DashItem", Assets.Dash), ("OneJumpItem", Assets.OneJump),
            ("DoubleJumpItem", Assets.DoubleJump), ("TripleJumpItem", Assets.TripleJump), ("ChargeAttackItem", Assets.ChargeAttack),
            ("BoostHPItem", Assets.BoostHP), ("LowHpHighDamageItem", Assets.LowHpHighDamage), ("MagnetItem", Assets.Magnet),
            ("ComboItem", Assets.Combo), ("VampirItem", Assets.Vampir), ("BleskItem", Assets.Blesk), ("PowerUpItem", Assets.PowerUp));
        // groundLayer counts Platform and Pushable along with Ground, platformLayer is Platform
        // alone, and isLife is true only in VillageLife.
        Util.Add<PlayerMovement>(player, ("speed", 8f), ("landingDistance", 1.2f), ("dontTroghLayer", Mask(Ground, Wall)), ("nextGM", blinkPreview),
            ("checkWall", Util.Obj("WallCheck", p, 0.5f, 1).transform), ("radiusCheck", 0.2f), ("wallLayer", Mask(Wall)),
            ("minWallSlideSpeed", 1f), ("maxWallSlideSpeed", 4f), ("jumpingPower", 10f), ("dashingPower", 20f), ("blinkingPower", 6f),
            ("directionFall", 1.5f), ("directionCheck", 0.2f), ("strengGravity", 5f), ("glidingSpeed", 2f), ("rb", rb), ("groundCheck", groundCheck),
            ("groundLayer", Mask(Ground, Platform, Pushable)), ("platformLayer", Mask(Platform)), ("tr", trail),
            ("m_JumpSound", Assets.Clip("Jump")), ("m_LandSound", Assets.Clip("Land")), ("m_AudioSource", audio),
            ("m_FootstepSounds", new List<AudioClip> { Assets.Clip("Step1"), Assets.Clip("Step2") }), ("timeToNextStep", 0.3f),
            ("dustParticle", dust), ("isLife", scene == "VillageLife"), ("maxSlopeAngle", 45f), ("slopeCheckDistance", 0.5f),
            ("noFriction", new PhysicsMaterial2D()), ("fullFriction", new PhysicsMaterial2D()), ("slopePoint", Util.Obj("SlopePoint", p, 0, 0.1f).transform),
            ("dustParticleWall", new List<ParticleSystem>()));
        // bulletCharge is the charged-shot prefab made in Prefabs.
        Util.Add<PlayerCombat>(player, ("maxAttackCharge", 60f), ("maxScale", 1f), ("minScale", 0.3f), ("speedBullet", 30f), ("charcheAttackCooldown", 1f),
            ("canChargeAttack", true), ("bulletCharge", chargeBullet),
            ("projectileSpawnPos", Util.Obj("ProjectileSpawn", p, 1.2f, 1.2f).transform), ("attackDamage", 15f), ("cooldownToAttack", 0.5f), ("gun", gun));
        Util.Add<StateMachine>(player);
        Util.Add<ComboCharacter>(player, ("gun", gun));
        Util.Add<HealtController>(player, ("maxHealt", 100f), ("maxHealtBoostPlayer", 200f), ("textCurHp", hpText), ("spriteRenderers", new List<SpriteRenderer>()));
        // The radius, the Collectable mask and the inventory made in Hud.
        Util.Add<Collector>(player, ("radiusCollectBoost", 6f), ("collectableLayer", Mask(Collectable)), ("invManager", inventory));
    }

    static void CameraAndBackground()
    {
        GameObject cam = Util.Obj("Main Camera", null, 0, 3);
        cam.tag = "MainCamera";
        Util.Add<Camera>(cam);
        // The camera carries the cutscene director, parallax, ripple and follow scripts;
        // ParallaxBackground below reads its ParallaxCamera.
        Util.Add<PlayableDirector>(cam).duration = 2;
        var parallax = Util.Add<ParallaxCamera>(cam);
        Util.Add<RipplePostProcessor>(cam, ("RippleMaterial", new Material()), ("Friction", 0.05f));
        // Cinemachine moves no camera here, so the camera follows the player's x as the cutscene focus does.
        Util.Add<TargetingGM>(cam, ("target", player.transform));
        // The virtual camera is a separate root object with orthographic size 10.
        Util.Add<CinemachineVirtualCamera>(Util.Obj("CM vcam1")).m_Lens.OrthographicSize = 10;

        GameObject background = Util.Obj("ParallaxBackground");
        Util.Add<ParallaxBackground>(background, ("parallaxCamera", parallax));
        // Three layers at y 4, named BackgroundLayer1 to 3, with factors 0.9, 0.6 and 0.3 in that
        // order.
        float[] factors = { 0.9f, 0.6f, 0.3f };
        for (int i = 0; i < factors.Length; i++)
            Util.Add<ParallaxLayer>(Art(Util.Obj("BackgroundLayer" + (i + 1), background.transform, 0, 4)), ("parallaxFactor", factors[i]));
    }

    // Left to right along the ground, each far enough from the last to be met alone.
    static void Stations()
    {
        // First station, at x 3: a pickup that gives OneJump, with an id so a save remembers it.
        Util.Add<GiveNewAbility>(Id(Art(Util.Obj("JumpPickup", null, 3, 1))).gameObject, ("itemAbility", Assets.OneJump));

        // A lamp drawn and lit only while the player is near.
        GameObject lamp = Art(Util.Obj("Lamp", null, 6, 4));
        Util.Add<Light2D>(lamp);
        // 15 is the distance within which the sprite and light are on.
        Util.Add<RenderDistanceScript>(lamp, ("distance", 15f), ("spriteRender", true), ("light2D", true));

        // Root checkpoint at x 10, before the fairy's checks.
        Checkpoint("Checkpoint", 10);

        // The fairy flies 0 -> 1 after the first check and 2 -> 3 after the second, typing one text each time.
        GameObject fairy = Art(Util.Obj("Fairy", null, 14, 3));
        Util.Add<Animator>(fairy);
        var points = new List<Transform>();
        // Points at x 22, 25, 37 and 40, named FairyPoint0 to FairyPoint3 from the list's count as
        // each one is added.
        foreach (float x in new[] { 22f, 25f, 37f, 40f }) points.Add(Util.Obj("FairyPoint" + points.Count, null, x, 3).transform);
        Util.Add<FairyController>(fairy, ("checks", points), ("texts", new List<TextWriter>(fairyTexts)), ("speed", 6f),
            ("fairySpawn", Util.Obj("FairySpawn", null, 14, 4).transform));
        // The check at 18 becomes FairyCheck1 and the one at 33 becomes FairyCheck2; each has an
        // id and a distance of 3.
        foreach (float x in new[] { 18f, 33f })
        {
            GameObject check = Util.Obj(x < 20 ? "FairyCheck1" : "FairyCheck2", null, x, 1);
            Id(check);
            Util.Add<ColliderCallNextPosOfFairy>(check, ("distance", 3f));
        }

        GameObject npc = Art(Util.Obj("NPC", null, 50, 1));
        // The NPC is its own mid point and holds two sentences.
        Util.Add<NPCController>(npc, ("distaceToTalk", 3f), ("mid", npc.transform),
            ("sentences", new[] { "Vítej, poutníku.", "Za vesnicí číhají nestvůry. Dávej na sebe pozor!" }));

        // A vase that breaks into fragments when its animation (or the inspector) ticks start.
        GameObject vase = Art(Util.Obj("Vase", null, 58, 0.5f));
        Util.Add<Explodable>(vase);
        // Fragments go on the Debris layer and are drawn on the Foreground sorting layer at order
        // 5.
        Util.Add<ExplodeScript>(vase, ("layer", Mask(Debris)), ("sortLayer", "Foreground"), ("order", 5));

        GameObject shrine = Art(Util.Obj("Shrine", null, 65, 1));
        Id(shrine);
        var shrineText = Util.Add<TextMeshPro>(Util.Obj("ShrineText", shrine.transform, 65, 3));
        shrineText.text = "Stiskni E";
        // Unlike the jump pickup, this one is set with onKeyE and a prompt text, and it gives
        // Dash.
        Util.Add<GiveNewAbility>(shrine, ("itemAbility", Assets.Dash), ("onKeyE", true), ("text", shrineText));

        // Both pickups use the Collectable setup from Pickup; the crystal carries Assets.Item and
        // the heal gives 30.
        Util.Add<ItemOnGround>(Pickup("Crystal", 78), ("item", Assets.Item));
        Util.Add<HealPlayerScript>(Pickup("HealPickup", 82), ("healValue", 30f));

        // Only the player layer is in its mask, within 1.5.
        Util.Add<KnockbackToPLayer>(Art(Util.Obj("KnockbackZone", null, 88, 1)), ("distance", 1.5f), ("playerLayer", Mask(PlayerLayer)));

        // On the Platform layer, which matches the player's platformLayer mask.
        GameObject oneWay = Box("OneWayPlatform", null, 95, 2.75f, 4, 0.5f, Platform);
        Util.Add<PlatformEffector2D>(oneWay);
        // Its box (the platform's size) sits a little lower, so that standing on top does not count as inside.
        Util.Add<OnTriggerPlayerToPlatform>(Util.Obj("PlatformTrigger", oneWay.transform, 95, 2.6f), ("player", Mask(PlayerLayer)));

        // On Ground, not Platform. Its crumbs start hidden, and it is set with 1 to destroy and 3
        // to respawn.
        GameObject crumbling = Box("CrumblingPlatform", null, 105, 2.75f, 3, 0.5f, Ground);
        Util.Add<PlatformOnTimeDestroy>(crumbling, ("timeToRespawn", 3f), ("timeToDestroy", 1f),
            ("particle", Hidden(Particles("Crumbs", crumbling.transform, 105, 2.75f).gameObject)), ("platform", crumbling));
        Util.Add<Animator>(crumbling);

        GameObject lift = Art(Util.Obj("Lift", null, 115, 1));
        // The ride ends a little above the ledge beside it; walking right on arrival lands on the ledge.
        Util.Add<Activator>(lift, ("upPostion", Util.Obj("LiftTop", lift.transform, 115, 8.6f).transform), ("speed", 4f), ("directionUp", 0.3f), ("directionDown", 2f));
        // Centred at 117.5 and 4 wide, the ledge spans 115.5 to 119.5, and its top is 6.75 + 0.25
        // = 7.
        Box("LiftLedge", null, 117.5f, 6.75f, 4, 0.5f, Ground);

        // The Pushable layer matches the player's pushableLayer mask, and the tag is OnPush.
        GameObject block = Box("PushBlock", null, 125, 0.5f, 1, 1, Pushable);
        block.tag = "OnPush";
        // Mass 3 with frozen rotation.
        Util.Add<Rigidbody2D>(block, ("mass", 3f), ("constraints", RigidbodyConstraints2D.FreezeRotation));
        Util.Add<FixedJoint2D>(block);
        Id(block);
        Util.Add<PushableObject>(block);

        // Spikes and water both deal 999; only the water gets isWater and a surface sprite.
        GameObject spikes = Box("Spikes", null, 140, 0.25f, 2, 0.5f, 0);
        spikes.GetComponent<BoxCollider2D>().isTrigger = true;
        Util.Add<Spike>(spikes, ("damage", 999f));

        GameObject water = Box("Water", null, 148, 0.25f, 2, 0.5f, 0);
        Util.Add<Spike>(water, ("damage", 999f), ("isWater", true), ("water", Art(Util.Obj("WaterSurface", water.transform, 148, 0.5f))));

        // Hangs at y 8 with no gravity.
        GameObject stalactite = Art(Util.Obj("Stalactite", null, 155, 8));
        Util.Add<Rigidbody2D>(stalactite).gravityScale = 0;
        var shape = Util.Add<PolygonCollider2D>(stalactite);
        // A triangle with its tip at the bottom: two points at the top corners and one at (0,
        // -0.5).
        shape.points = new[] { new Vector2(-0.25f, 0.5f), new Vector2(0.25f, 0.5f), new Vector2(0, -0.5f) };
        shape.isTrigger = true;
        Id(stalactite);
        Util.Add<SpikeUp>(stalactite, ("groundLayer", Mask(Ground)), ("playerLayer", Mask(PlayerLayer)));
        // Drops from the cave ceiling beside it; their hits on the ground play the drip sound.
        Util.Add<TestParticle>(Particles("Drip", null, 160, 9).gameObject);

        // Needs the player's GunScript, so Player must have run before Stations.
        Util.Add<NoHitZone>(Art(Util.Obj("NoHitZone", null, 270, 1)), ("distance", 2f), ("playerGun", player.GetComponentInChildren<GunScript>()));

        GameObject omej = Art(Util.Obj("Omej", null, 470, 1.5f));
        Util.Add<PlayableDirector>(omej).duration = 3;
        var omejText = Util.Add<TextMeshPro>(Util.Obj("OmejText", omej.transform, 470, 3.5f));
        omejText.text = "Stiskni E";
        // The prompt starts hidden; OmejScript gets the next scene name from NextLevel.
        Util.Add<OmejScript>(omej, ("distance", 3f), ("nextLevelName", NextLevel()), ("text", Hidden(omejText.gameObject)));

        // At x 490, inside the right wall at 505, with the same next scene as Omej.
        Util.Add<TeleportToNextLevel>(Art(Util.Obj("Teleport", null, 490, 1)), ("nextLevelName", NextLevel()), ("distancne", 1.5f));
    }

    // Something on the ground that flies to the player (AddXPPoints) and is taken by the Collector.
    static GameObject Pickup(string name, float x)
    {
        // On Collectable with a trigger collider, at height 0.5.
        GameObject go = Art(Util.Obj(name, null, x, 0.5f));
        go.layer = Collectable;
        Util.Add<CircleCollider2D>(go).isTrigger = true;
        Util.Add<MagneticObjectOnGround>(go, ("speed", 10f));
        // XPToAdd is 0, so taking it adds no XP.
        Util.Add<AddXPPoints>(go, ("XPToAdd", 0));
        return go;
    }

    // An enemy body with health, its bar (shown by hits), a "mid" point and an attention mark.
    static GameObject Foe(string name, float x, float y, float w, float h, float health, bool boss, bool body, out Transform mid, out GameObject attention)
    {
        // Box collider of w by h. With body false no Rigidbody2D is added, as for the Knight and
        // the FinalBoss.
        GameObject go = Art(Util.Obj(name, null, x, y));
        go.layer = Enemy;
        Util.Add<BoxCollider2D>(go).size = new Vector2(w, h);
        if (body) Util.Add<Rigidbody2D>(go).constraints = RigidbodyConstraints2D.FreezeRotation;
        Util.Add<Animator>(go);
        Id(go);
        mid = Util.Obj("mid", go.transform, x, y).transform;
        // The mark sits 0.5 above the box's top; for y 1 and h 2 that is 1 + 1 + 0.5 = 2.5.
        attention = Art(Util.Obj("Attention", go.transform, x, y + h / 2 + 0.5f));

        // The bar sits 0.3 above the top, and its visible Parent child starts inactive.
        GameObject bar = Util.Obj("EnemyHealthBar", go.transform, x, y + h / 2 + 0.3f);
        GameObject shown = Util.Obj("Parent", bar.transform);
        Util.Add<RectTransform>(shown);
        // isEnemy is true for every foe; isBoss comes from the caller.
        var controller = Util.Add<HealtController>(go, ("maxHealt", health), ("isEnemy", true), ("isBoss", boss), ("spriteRenderers", new List<SpriteRenderer>()));
        Util.Add<HealtController>(go, ("enemyHealtBar", Util.Add<EnemyHealtBar>(bar, ("frontHealtBar", Util.Add<Image>(Util.Obj("Front", shown.transform))),
            ("backHealtBar", Util.Add<Image>(Util.Obj("Back", shown.transform))), ("controller", controller))));
        shown.SetActive(false);
        return go;
    }

    static GameObject Enemies()
    {
        // A patrol at 175 walking between 172 and 178; it is the enemy returned to Build.
        GameObject patrol = Foe("EnemyPatrol", 175, 1, 0.8f, 2, 30, false, true, out Transform mid, out GameObject attention);
        Util.Add<EnemyPatrol>(patrol, ("CheckpointsEnemy", new List<Transform> { Util.Obj("PatrolA", null, 172, 1).transform, Util.Obj("PatrolB", null, 178, 1).transform }),
            ("speed", 2f), ("distanceToWalk", 6f), ("distanceToAttack", 1.5f), ("cooldownToAttack", 1.5f), ("cooldownAttention", 1f), ("delayToAttack", 0.4f),
            ("attackDamage", 10f), ("layerPlayer", Mask(PlayerLayer)), ("groundLayer", Mask(Ground)), ("mid", mid), ("Attention", attention),
            ("gun", EnemyGun(patrol, 175.8f, 1, 1f)));

        GameObject slime = Foe("Slime", 200, 0.5f, 1, 1, 30, false, true, out _, out attention);
        Util.Add<SlimeEnemy>(slime, ("playerLayer", Mask(PlayerLayer)), ("groundLayer", Mask(Ground, Wall)), ("speed", 2f), ("cooldownChangeNextPos", 1f),
            ("cooldownMove", 1f), ("maxDistance", 4f), ("minDistance", 1f), ("hitDistance", 1f), ("cooldownHit", 1f), ("cooldownSpawnSlime", 2f),
            ("damage", 10), ("distanceDown", 2f), ("offset", 0.5f), ("Attention", attention));

        // The spider is placed facing left, toward the way the player comes.
        GameObject spider = Foe("DashSpider", 225, 0.5f, 1.2f, 1, 30, false, true, out _, out attention);
        spider.transform.localScale = new Vector3(-1, 1, 1);
        Util.Add<DashEnemy>(spider, ("dashingTime", 0.3f), ("dashingPower", 15f), ("dashingCooldown", 2f), ("flipCooldown", 0.5f), ("radiusHit", 1f),
            ("cooldownCharging", 0.8f), ("attackDistance", 6f), ("damage", 15), ("playerLayer", Mask(PlayerLayer)), ("Attention", attention));

        GameObject insect = Foe("Insect", 250, 4, 0.8f, 0.8f, 20, false, true, out _, out attention);
        // A flyer with no gravity that moves within the corners 246 to 254 in x and 3 to 6 in y.
        insect.GetComponent<Rigidbody2D>().gravityScale = 0;
        var area = new List<Transform>();
        foreach (var (x, y) in new[] { (246f, 3f), (254f, 3f), (254f, 6f), (246f, 6f) }) area.Add(Util.Obj("InsectArea" + area.Count, null, x, y).transform);
        Util.Add<InsectEnemy>(insect, ("playerLayer", Mask(PlayerLayer)), ("groundLayer", Mask(Ground)), ("speed", 2f), ("speedAttack", 2f),
            ("cooldownChargeAttack", 0.5f), ("cooldownAttack", 2f), ("cooldownChangeNextPos", 1f), ("cooldownMove", 1f), ("maxDistance", 4f), ("minDistance", 1f),
            ("hitDistance", 0.8f), ("attackDistance", 6f), ("damage", 10), ("area", area), ("distanceDown", 1f), ("offset", 0.5f), ("Attention", attention));

        // The other kinds: between these a patrol that shoots, one that jumps at the player and a skeleton; a ghost
        // between the main boss and the final one.
        GameObject shooter = Foe("ShootingPatrol", 187.5f, 1, 0.8f, 2, 30, false, true, out mid, out attention);
        Util.Add<EnemyPatrol>(shooter, ("CheckpointsEnemy", new List<Transform> { Util.Obj("ShooterA", null, 186, 1).transform, Util.Obj("ShooterB", null, 189, 1).transform }),
            ("speed", 2f), ("distanceToWalk", 7f), ("distanceToAttack", 5f), ("cooldownToAttack", 2f), ("cooldownAttention", 1f), ("delayToAttack", 0.4f),
            ("attackDamage", 10f), ("layerPlayer", Mask(PlayerLayer)), ("mid", mid), ("Attention", attention), ("isMelee", false), ("isShoot", true),
            ("posToSpawnProjictile", Util.Obj("ProjectileSpawn", shooter.transform, 188.3f, 1)), ("projectilePrefab", enemyBullet), ("speedProjectile", 8f));

        // Its mid point is the upper body, above its pivot.
        GameObject jumper = Foe("JumpingPatrol", 212.5f, 1, 0.8f, 2, 30, false, true, out mid, out attention);
        mid.position = new Vector3(212.5f, 1.5f, 0);
        Util.Add<EnemyPatrol>(jumper, ("CheckpointsEnemy", new List<Transform> { Util.Obj("JumperA", null, 211, 1).transform, Util.Obj("JumperB", null, 214, 1).transform }),
            ("speed", 2f), ("distanceToWalk", 6f), ("distanceToAttack", 4f), ("cooldownToAttack", 2f), ("cooldownAttention", 1f), ("delayToAttack", 0.4f),
            ("attackDamage", 10f), ("layerPlayer", Mask(PlayerLayer)), ("groundLayer", Mask(Ground)), ("mid", mid), ("Attention", attention), ("isMelee", false),
            ("isJump", true), ("jumpingPower", 8f), ("speedJump", 10f), ("radius", 1.5f), ("jumpingTime", 0.3f));

        // Its distance attack (the DistanceAttackSkeleton animation event) flies to a point ahead of it.
        GameObject skeleton = Foe("Skeleton", 237.5f, 1, 0.8f, 2, 30, false, true, out mid, out attention);
        Util.Add<EnemyPatrol>(skeleton, ("CheckpointsEnemy", new List<Transform> { Util.Obj("SkeletonA", null, 236, 1).transform, Util.Obj("SkeletonB", null, 239, 1).transform }),
            ("speed", 2f), ("distanceToWalk", 7f), ("distanceToAttack", 1.5f), ("cooldownToAttack", 1.5f), ("cooldownAttention", 1f), ("delayToAttack", 0.4f),
            ("attackDamage", 10f), ("layerPlayer", Mask(PlayerLayer)), ("mid", mid), ("Attention", attention), ("gun", EnemyGun(skeleton, 238.3f, 1, 1f)),
            ("isSkeleton", true), ("startDistanceAttack", Util.Obj("DistanceAttackStart", skeleton.transform, 238.3f, 1).transform),
            ("targetDistanceAttack", Util.Obj("DistanceAttackTarget", skeleton.transform, 241.5f, 1).transform), ("bulletPrefabDistanceAttack", enemyBullet),
            ("distanceAttackDamage", 10), ("distanceAttackSpeed", 8f), ("targetDistanceAttackCooldown", 3f), ("distanceAttackDistance", 6f));

        // The ghost reuses InsectEnemy with isGhost, firing the enemy bullet within x 412 to 418
        // and y 1.5 to 2.5.
        GameObject ghost = Foe("Ghost", 415, 2, 0.8f, 0.8f, 20, false, true, out _, out attention);
        ghost.GetComponent<Rigidbody2D>().gravityScale = 0;
        area = new List<Transform>();
        foreach (var (x, y) in new[] { (412f, 1.5f), (418f, 1.5f), (418f, 2.5f), (412f, 2.5f) }) area.Add(Util.Obj("GhostArea" + area.Count, null, x, y).transform);
        Util.Add<InsectEnemy>(ghost, ("playerLayer", Mask(PlayerLayer)), ("groundLayer", Mask(Ground)), ("speed", 2f), ("cooldownChargeAttack", 0.5f),
            ("cooldownAttack", 2f), ("cooldownChangeNextPos", 1f), ("cooldownMove", 1f), ("hitDistance", 0.8f), ("attackDistance", 6f), ("damage", 10),
            ("area", area), ("Attention", attention), ("isGhost", true), ("projectile", enemyBullet.GetComponent<Bullet>()),
            ("projectileSpawnPos", Util.Obj("ProjectileSpawn", ghost.transform, 415, 2).transform), ("speedProjectile", 8f));
        return patrol;
    }

    /// <summary>
    /// An enemy gun child at x, y that hits only the player layer.
    /// </summary>
    static GunScript EnemyGun(GameObject enemy, float x, float y, float radius) =>
        Util.Add<GunScript>(Util.Obj("Gun", enemy.transform, x, y), ("radius", radius), ("isEnemy", true), ("toHit", Mask(PlayerLayer)));

    static void Bosses()
    {
        // Each flag is true only in its own village scene; other scenes build the same bosses with
        // both false.
        bool life = scene == "VillageLife", death = scene == "VillageDeath";

        // The knight's arena: its walls rise when the player comes near and fall when the knight dies
        // (they are made after the knight, so they outlive it when the scene unloads).
        GameObject knight = Foe("Knight", 305, 1.25f, 1, 2.5f, 80, true, false, out Transform mid, out GameObject attention);
        GameObject arena = Util.Obj("KnightArena", null, 305, 0);
        // Walls at x 285 and 325, 12 tall and centred at y 6, so they span y 0 to 12. Both start
        // hidden.
        var walls = new List<GameObject> { Hidden(Box("ArenaWallLeft", arena.transform, 285, 6, 1, 12, Wall)), Hidden(Box("ArenaWallRight", arena.transform, 325, 6, 1, 12, Wall)) };
        // A checkpoint inside the left wall, passed before the walls rise, so a death in the fight respawns in the arena.
        Checkpoint("ArenaCheckpoint", 289);
        // The shield is a child just ahead of the knight, and only the player layer is checked.
        Util.Add<ShieldScript>(knight, ("shield", Util.Obj("Shield", knight.transform, 305.8f, 1.25f)), ("multiplayer", 1.5f), ("multiplayer1", 2.5f),
            ("layerPlayer", Mask(PlayerLayer)), ("delayStay", 0.5f));
        // Distance attacks use the lasers prefab, spawned at LaserSpawn under the arena; walls is
        // the hidden pair above.
        Util.Add<KnightController>(knight, ("speed", 2f), ("distanceToWalk", 8f), ("delayToRotate", 0.5f), ("distanceToAttack", 2f), ("distanceToDeffense", 2.5f),
            ("delayToAttack", 0.5f), ("delayToDeffence", 3f), ("delayKnockback", 0.1f), ("distanceToDistanceAttack", 12f), ("attackDistanceCooldown", 6f),
            ("attackDistancePrefabs", new List<GameObject> { lasers }), ("attackPos", Util.Obj("AttackPos", knight.transform, 306, 1.25f).transform),
            ("cooldownToAttack", 2f), ("attackDamage", 20f), ("layerPlayer", Mask(PlayerLayer)), ("layerWall", Mask(Wall)),
            ("knockPoint", Util.Obj("KnockPoint", knight.transform, 307, 1.25f).transform), ("pointPower", 3f), ("minPointPower", 1f), ("currentPointPower", 3f),
            ("wallStoped", 1f), ("gun", EnemyGun(knight, 306, 1.25f, 1.5f)), ("mid", mid), ("walls", walls),
            ("posSpawn", Util.Obj("LaserSpawn", arena.transform, 300, 0).transform), ("parentSpawn", arena.transform), ("isLife", life), ("Attention", attention));

        // The second knight gets an empty walls list and no attention mark; death drives both
        // isDeath and deathKnight.
        GameObject knight2 = Foe("KnightEnemy", 350, 1.25f, 1, 2.5f, 80, true, true, out mid, out _);
        GameObject arena2 = Util.Obj("KnightEnemyArena", null, 350, 0);
        Util.Add<KnightEnemy>(knight2, ("mid", mid), ("playerLayer", Mask(PlayerLayer)), ("distanceToWalk", 8f), ("distanceToAttack", 3f), ("attackCooldown", 2f),
            ("defenceCooldown", 4f), ("defenceTime", 1f), ("damageAttack1", 15), ("damageAttackCharge", 25), ("speed", 2f),
            ("hitPoint", Util.Obj("HitPoint", knight2.transform, 351, 1.25f).transform), ("hitRadius", 2.5f), ("dashForward", 12f), ("dashForwardTime", 0.3f),
            ("cooldownRotate", 1f), ("isDeath", death), ("deathKnight", death), ("posSpawn", Util.Obj("LaserSpawn2", arena2.transform, 345, 0).transform),
            ("parentSpawn", arena2.transform), ("distanceToDeffense", 2f), ("distanceToDistanceAttack", 10f), ("attackDistanceCooldown", 6f),
            ("attackDistancePrefabs", new List<GameObject> { lasers }), ("walls", new List<GameObject>()), ("isLife", life), ("canDash", true),
            ("dashingPower", 10f), ("dashingTime", 0.2f), ("dashingCooldown", 3f));

        // The main boss shares groundEffect and bossEffects with the final boss.
        GameObject boss = Foe("MainBoss", 390, 1.5f, 1.5f, 3, 150, true, true, out mid, out _);
        Util.Add<MainBossEnemy>(boss, ("mid", mid), ("playerLayer", Mask(PlayerLayer)), ("distanceToWalk", 10f), ("distanceToAttack", 2.5f),
            ("distanceToDistanceAttack", 12f), ("distanceToDash", 6f), ("distanceToAttackBullet", 9f), ("attackCooldown", 2f), ("damageAttack", 20f),
            ("dashingCooldown", 4f), ("dashingTime", 0.3f), ("dashingPower", 15f), ("damageDash", 15f), ("damageBullet", 10f), ("speedBullet", 8f),
            ("bulletCooldown", 3f), ("bulletSpawnPos", Util.Obj("BulletSpawn", boss.transform, 389, 1.5f).transform), ("distanceAttackingCooldown", 8f),
            ("prefab", groundEffect), ("downPos", Util.Obj("BossDown", null, 382, 0).transform), ("upPos", Util.Obj("BossUp", null, 382, 8).transform),
            ("upPos1", Util.Obj("BossUp1", null, 384, 8).transform), ("prefabsList", bossEffects), ("speed", 2f),
            ("hitPoint", Util.Obj("HitPoint", boss.transform, 391, 1.5f).transform), ("hitRadius", 1.5f), ("cooldownRotate", 1f), ("walls", new List<GameObject>()));

        // Like the Knight, the final boss has no Rigidbody2D and no attention mark.
        GameObject final = Foe("FinalBoss", 440, 1.5f, 1.5f, 3, 150, true, false, out mid, out _);
        Util.Add<FinalEnemy>(final, ("distanceToWalk", 10f), ("speed", 2f), ("attackDistance", 12f), ("attackCooldown", 3f),
            ("downPos", Util.Obj("FinalDown", null, 432, 0).transform), ("upPos", Util.Obj("FinalUp", null, 432, 8).transform),
            ("upPos1", Util.Obj("FinalUp1", null, 434, 8).transform), ("prefab", groundEffect), ("prefabsList", bossEffects),
            ("attackingCooldown", 6f), ("mid", mid), ("walls", new List<GameObject>()));
    }
}
