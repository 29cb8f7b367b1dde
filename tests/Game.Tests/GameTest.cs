using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine, no singletons left over, and its own save folder.
public abstract class GameTest : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Reset();
        foreach (Type t in typeof(GameManager).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
        Directory.CreateDirectory(dataDir);
        Host.PersistentDataPath = dataDir;
    }

    public void Dispose()
    {
        Host.Reset();
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }

    // The start as a player meets it: the example's scenes and assets, the menu loaded.
    protected static void StartGame() { Program.Setup(); Host.LoadSceneNow("menu"); Host.Frame(); }

    // The player closes the game and starts it again: a fresh engine over the same save folder.
    protected static void Restart() { Host.Reset(); StartGame(); }

    // Typed commands of the example (`click NewGame`, `hold d`, `wait 60`, ...), one per line.
    protected static void Play(params string[] lines) { foreach (string l in lines) Program.Run(l.Split(' ')); }

    // A new game from the menu, past the jump pickup's message and the village cutscene.
    protected static void NewGame() { StartGame(); Play("click NewGame", "wait 10", "click MsgOk", "wait 240"); }

    // An object of the scene by name (inactive ones too), and the player put at a place.
    protected static T Find<T>(string name) where T : Component => UnityEngine.Object.FindObjectsOfType<T>(true).First(c => c.name == name);
    protected static void At(float x, float y = 1) => PlayerMovement.Instance.transform.position = new Vector3(x, y, 0);

    protected static void Key(KeyCode key) { Host.SetKey(key, true); Host.Frame(); Host.SetKey(key, false); Host.Frame(); }
    protected static void Click(int button) { Host.SetMouseButton(button, true); Host.Frame(); Host.SetMouseButton(button, false); Host.Frame(); }

    // Layers as the level uses them.
    protected const int GroundLayer = 6, PlayerLayer = 7, CollectableLayer = 8, WallLayer = 9, EnemyLayer = 10, PushableLayer = 12;
    protected static LayerMask Mask(params int[] layers) => layers.Aggregate(0, (m, l) => m | 1 << l);

    // An object at (x, y): world position, or local under a parent.
    protected static GameObject Obj(string name, float x = 0, float y = 0, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    // Adds a component and sets its serialized fields by name, like the scene loader.
    protected static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component => Util.Add<T>(go, fields);

    // A solid box w x h centred at (x, y).
    protected static GameObject Box(string name, float x, float y, float w, float h, int layer)
    {
        var go = Obj(name, x, y);
        go.layer = layer;
        go.transform.localScale = new Vector3(w, h, 1);
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    // The managers the menu scene keeps, and the HUD row of skill points that GameManager feeds.
    protected static void Managers()
    {
        Add<GameManager>(Obj("GameManager"));
        Add<SaveManager>(Obj("SaveManager"), ("data", new Data()), ("spikesAll", new List<SpikeUp>()));
        Add<SoundManager>(Obj("SoundManager"), ("SoundAudioClips", Enum.GetValues<Sounds.Sound>()
            .Select(s => new SoundAudioClip { sound = s, audioClip = AudioClip.Create(s.ToString(), 1) }).ToArray()));
        Add<LevelManager>(Obj("LevelManager"));
        Add<LevelSystem>(Obj("LevelSystem"), ("XPToNextLevel", 100));
        Add<SkillPointsScript>(Obj("SkillPoints"), ("objs", new List<GameObject>()), ("prefab", Host.NewPrefab("SkillPoint")));
    }

    // The player (feet at y - 1) with the parts its scripts read; every AbilityController slot gets its own locked AbilityItem.
    // The skill tree and pause menu are there only as the closed panels the player's scripts ask about.
    protected static GameObject Player(float x, float y)
    {
        var hud = Obj("HUD");
        Add<TreeManager>(hud).enabled = false;
        Add<MenuController>(hud).enabled = false;
        var p = Obj("Player", x, y);
        p.tag = "Player";
        p.layer = PlayerLayer;
        Transform t = p.transform;
        var rb = Add<Rigidbody2D>(p, ("constraints", RigidbodyConstraints2D.FreezeRotation));
        Add<CapsuleCollider2D>(p, ("size", new Vector2(0.8f, 2)));
        Add<Animator>(p);
        var audio = Add<AudioSource>(p);
        var dust = Add<ParticleSystem>(Obj("Dust", 0, -1, t));
        Add<ParticleSystem>(Obj("DustJump", 0, -1, t));
        Add<ParticleSystem>(Obj("DustAir", 0, -1, t));
        Add<TerrainChecker>(Obj("TerrainChecker", 0, -0.9f, t), ("ground", Mask(GroundLayer)), ("direction", 0.3f), ("terrainFootstepCollections", new List<FootStepCollection>()));
        var gun = Add<GunScript>(Obj("PlayerGun", 1, 0, t), ("radius", 1.2f), ("isEnemy", false), ("toHit", Mask(EnemyLayer)));
        var push = Add<PushObj>(p, ("forceMagnitude", 2f), ("pushableLayer", Mask(PushableLayer)), ("radiusCheck", 0.4f), ("checkObj", Obj("PushCheck", 0.7f, -0.5f, t).transform));
        var abilities = Add<AbilityController>(p);
        foreach (var f in typeof(AbilityController).GetFields().Where(f => f.FieldType == typeof(AbilityItem)))
        {
            var a = ScriptableObject.CreateInstance<AbilityItem>();
            a.name = a.Id = f.Name.Replace("Item", "");
            f.SetValue(abilities, a);
        }
        var preview = Obj("BlinkPreview");
        preview.SetActive(false);
        Add<PlayerMovement>(p, ("speed", 8f), ("landingDistance", 1.2f), ("nextGM", preview), ("checkWall", Obj("WallCheck", 0.5f, 0, t).transform),
            ("radiusCheck", 0.2f), ("wallLayer", Mask(WallLayer)), ("jumpingPower", 10f), ("directionFall", 1.5f), ("directionCheck", 0.2f),
            ("strengGravity", 5f), ("rb", rb), ("groundCheck", Obj("GroundCheck", 0, -1, t).transform), ("groundLayer", Mask(GroundLayer, PushableLayer)),
            ("pushObj", push), ("abilityController", abilities), ("m_AudioSource", audio), ("timeToNextStep", 0.3f), ("dustParticle", dust),
            ("m_FootstepSounds", new List<AudioClip> { AudioClip.Create("Step1", 1), AudioClip.Create("Step2", 1) }), ("maxSlopeAngle", 45f),
            ("slopeCheckDistance", 0.5f), ("slopePoint", Obj("SlopePoint", 0, -0.9f, t).transform), ("dustParticleWall", new List<ParticleSystem>()));
        Add<PlayerCombat>(p, ("maxAttackCharge", 60f), ("gun", gun));
        Add<StateMachine>(p);
        Add<ComboCharacter>(p, ("gun", gun));
        Add<HealtController>(p, ("maxHealt", 100f), ("maxHealtBoostPlayer", 200f), ("textCurHp", Add<TextMeshProUGUI>(Obj("HpText", 0, 0, hud.transform))),
            ("spriteRenderers", new List<SpriteRenderer>()));
        Add<Collector>(p, ("radiusCollectBoost", 6f), ("collectableLayer", Mask(CollectableLayer)));
        return p;
    }
}
