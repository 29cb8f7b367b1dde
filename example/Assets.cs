// The host's part: the project's assets (Resources prefabs and materials, footstep sets, ability items, the item); missing art is blank.
using TMPro;
using UnityEngine;

static class Assets
{
    // Layers the prefabs use; the level layout puts its objects on the same ones.
    public const int GroundLayer = 6, PlayerLayer = 7, CollectableLayer = 8;

    /// <summary>
    /// One shared instance per ability, replaced on each Register call. LevelScene gives these same
    /// objects to the player's AbilityController and to the skill-tree buttons, so checks such as a
    /// == Assets.DoubleJump only hold when both come from the same Register call.
    /// </summary>
    public static AbilityItem Blink, Dash, OneJump, DoubleJump, TripleJump, ChargeAttack, BoostHP,
        LowHpHighDamage, Magnet, Combo, Vampir, Blesk, PowerUp;
    /// <summary>
    /// Same thirteen abilities in the same order as the fields above. The skill tree makes one
    /// button per entry in this order, so reordering the array reorders the buttons.
    /// </summary>
    public static AbilityItem[] Abilities;
    public static Item Item;

    /// <summary>
    /// Each call returns a new Sprite, so no two users share one.
    /// </summary>
    public static Sprite Sprite() => new Sprite();
    /// <summary>
    /// Each call makes a separate clip, even when the name repeats.
    /// </summary>
    public static AudioClip Clip(string name) => AudioClip.Create(name, 1);

    // Registers everything that Resources.Load/LoadAll and the scenes hand out; call again after Host.Reset.
    public static void Register()
    {
        // Floating damage number: a world-space TextMeshPro plus DamageIndactor, registered under
        // the name that Resources.Load asks for.
        GameObject text = Host.NewPrefab("TextDamage");
        Util.Add<TextMeshPro>(text);
        Util.Add<DamageIndactor>(text);
        Host.RegisterResource("TextDamage", text);

        // The two blood prefabs are built the same way and differ only in their registered name.
        foreach (string name in new[] { "BloodEffect", "bloodPlayer" })
        {
            GameObject blood = Host.NewPrefab(name);
            Util.Add<ParticleSystem>(blood);
            Host.RegisterResource(name, blood);
        }

        // The orb itself is not registered. It is reachable only as the spawner's xpPrefab, so
        // spawned orbs copy its layer, trigger collider and zero gravity.
        GameObject orb = Host.NewPrefab("XP");
        // The Collectable layer is what the player's Collector mask (Mask(Collectable) in
        // LevelScene) looks for.
        orb.layer = CollectableLayer;
        Util.Add<CircleCollider2D>(orb).isTrigger = true;
        Util.Add<Rigidbody2D>(orb).gravityScale = 0;
        Util.Add<MagneticObjectOnGround>(orb);
        Util.Add<AddXPPoints>(orb, ("XPToAdd", 10));
        GameObject spawner = Host.NewPrefab("XPSpawner");
        // The spawner holds the orb prefab, and its throw speed and spread are set here rather
        // than on the orb.
        Util.Add<NormalShooting>(spawner, ("xpPrefab", orb), ("bulletSpeed", 3f), ("projectileSpread", 120f));
        Host.RegisterResource("XPSpawner", spawner);

        GameObject dead = Host.NewPrefab("DeadEffect");
        // Each particle system is a child of the dead prefab, so it is copied along with it.
        Util.Add<DeadAnimationScript>(dead, ("dead1", Particles("Dead1", dead)), ("dead2", Particles("Dead2", dead)), ("dead3", Particles("Dead3", dead)));
        Host.RegisterResource("DeadEffect", dead);

        GameObject stain = Host.NewPrefab("BloodOnWalls");
        Util.Add<SpriteRenderer>(stain);
        // Color32 channels are bytes, so toColor is an opaque dark red: red 120 of 255, no green
        // or blue, full alpha.
        Util.Add<Blood>(stain, ("blood", new[] { Sprite() }), ("toColor", new Color32(120, 0, 0, 255)));
        Host.RegisterResource("BloodOnWalls", stain);

        GameObject bullet = Host.NewPrefab("BossBullet");
        Util.Add<CircleCollider2D>(bullet).radius = 0.5f;
        Util.Add<Rigidbody2D>(bullet).gravityScale = 0;
        // Masks are bit fields: PlayerLayer 7 gives 1 << 7 = 128 and GroundLayer 6 gives 64. The
        // cast turns the int into a LayerMask.
        Util.Add<Bullet>(bullet, ("toHit", (LayerMask)(1 << PlayerLayer)), ("groundLayer", (LayerMask)(1 << GroundLayer)));
        Host.RegisterResource("BossBullet", bullet);

        // Each name gets its own fresh default Material.
        foreach (string name in new[] { "whiteMaterial", "blackMaterial", "Sprite-Lit-Default1" })
            Host.RegisterResource(name, new Material { name = name });

        // TerrainChecker matches a ground's tag to a collection's name; untagged ground counts as Dirt.
        foreach (string name in new[] { "Dirt", "Grass", "Stone", "Wood" })
        {
            // The set's name must equal a ground tag, and it is loaded from the path
            // FootstepCollections/<name>.
            var steps = ScriptableObject.CreateInstance<FootStepCollection>();
            steps.name = name;
            steps.jumpSound = Clip(name + "Jump");
            steps.landSound = Clip(name + "Land");
            // Two step clips per set, so every footstepSounds list holds two entries.
            steps.footstepSounds.Add(Clip(name + "Step1"));
            steps.footstepSounds.Add(Clip(name + "Step2"));
            Host.RegisterResource("FootstepCollections/" + name, steps);
        }

        // A price of 0 marks an ability that is found at a shrine, not bought in the skill tree.
        Blink = Ability("Blink", "Přemístění", "Podrž X a pusť: přeneseš se kus dopředu.", 0);
        Dash = Ability("Dash", "Úskok", "Levým Shiftem rychle vyrazíš vpřed.", 0);
        OneJump = Ability("OneJump", "Skok", "Mezerníkem vyskočíš.", 0);
        DoubleJump = Ability("DoubleJump", "Dvojskok", "Ve vzduchu můžeš skočit ještě jednou.", 2);
        TripleJump = Ability("TripleJump", "Trojskok", "Ve vzduchu můžeš skočit ještě dvakrát.", 3);
        ChargeAttack = Ability("ChargeAttack", "Nabitá střela", "Podrž pravé tlačítko myši a vystřel nabitou střelu.", 0);
        BoostHP = Ability("BoostHP", "Více životů", "Zvýší tvé maximální zdraví.", 2);
        LowHpHighDamage = Ability("LowHpHighDamage", "Zoufalství", "Když máš málo životů, dáváš větší poškození.", 2);
        Magnet = Ability("Magnet", "Magnet", "Zkušenosti a předměty přitahuješ z větší dálky.", 1);
        Combo = Ability("Combo", "Kombo", "Útoky mečem můžeš řetězit až do tří úderů.", 2);
        Vampir = Ability("Vampir", "Upír", "Zásahy nepřátel ti doplňují zdraví.", 3);
        Blesk = Ability("Blesk", "Blesk", "Nabitá střela přeskakuje bleskem mezi nepřáteli.", 3);
        PowerUp = Ability("PowerUp", "Síla", "Tvé útoky dávají větší poškození.", 2);
        // Must list the same objects as the fields just assigned; a stale entry would break the
        // identity checks in the skill tree.
        Abilities = new[] { Blink, Dash, OneJump, DoubleJump, TripleJump, ChargeAttack, BoostHP, LowHpHighDamage, Magnet, Combo, Vampir, Blesk, PowerUp };

        // The one collectible item, given to the Crystal pickup in LevelScene. Its asset name and
        // Id share one string.
        Item = ScriptableObject.CreateInstance<Item>();
        Item.name = Item.Id = "Krystal";
        Item.itemName = "Krystal";
        Item.descripiton = "Zářivý krystal z jeskyně.";
        Item.icon = Sprite();
    }

    /// <summary>
    /// Builds one AbilityItem. Asset name and Id both take id, the shown name and text take the
    /// other arguments, and LevelScene reads price 0 as not for sale (canBuy false).
    /// </summary>
    static AbilityItem Ability(string id, string name, string description, int price)
    {
        var a = ScriptableObject.CreateInstance<AbilityItem>();
        a.name = a.Id = id;
        a.nameOfAbility = name;
        a.destriptionOfAbility = description;
        a.iconOfAbility = Sprite();
        a.price = price;
        return a;
    }

    /// <summary>
    /// Makes a named child under parent and returns its new ParticleSystem, for
    /// DeadAnimationScript's three slots.
    /// </summary>
    static ParticleSystem Particles(string name, GameObject parent) => Util.Add<ParticleSystem>(Util.Obj(name, parent.transform));
}
