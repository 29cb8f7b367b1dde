/*
 * Tracks hit points for both the player and enemies. Damage and healing change a target value at
 * once, and a repeating invoke steps the displayed current value toward it by one point every 0.01
 * seconds. TakeDamage spawns blood and floating text, then writes the new target into
 * SaveManager's health table under the UniqueID string. At zero it runs the enemy death coroutine
 * or the player death sequence. Start loads the effect prefabs, materials and the player's
 * AbilityController, which TakeDamage uses, and Update keeps the player's HP text and max health
 * current or hides an enemy's bar after its timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

[RequireComponent(typeof(UniqueID))]
public class HealtController : MonoBehaviour
{
    /// <summary>
    /// Optional object destroyed along with this one when an enemy dies or is killed.
    /// </summary>
    [SerializeField] private GameObject parentToDestroy;
    [SerializeField] private float maxHealt;
    [SerializeField] private float curentHealt;
    [SerializeField] private List<SpriteRenderer> spriteRenderers;
    /// <summary>
    /// Filled by SetHealt; when nonzero, Start uses it instead of maxHealt, so a value set before
    /// Start is not overwritten.
    /// </summary>
    private float curentHealtSetted;
    [SerializeField] private bool isEnemy;
    [SerializeField] private bool isBoss;
    [SerializeField] private GameObject damageText;
    [SerializeField] private GameObject blood;
    [SerializeField] private GameObject bloodPlayer;
    [SerializeField] private GameObject xpSpawnerPrefab;
    /// <summary>
    /// Player max health while the boost HP item is unlocked; Update swaps maxHealt between this
    /// and defaultMaxHealt every frame.
    /// </summary>
    [SerializeField] private float maxHealtBoostPlayer;
    [SerializeField]
    private TextMeshProUGUI textCurHp;

    private AbilityController abilityController;

    // Materials
    [SerializeField] private Material whiteMaterial;
    [SerializeField] private Material blackMaterial;
    [SerializeField] private Material defaultMaterial;
    private GameObject bloodOnWalls;

    #region Variables
    public bool canGetDamageEnemy;
    private GameObject particleDeadEnemy;
    /// <summary>
    /// Health after every applied hit or heal; curentHealt trails it through the smooth tweens, and
    /// this value is what TakeDamage saves and checks for death.
    /// </summary>
    private float targetHealt;
    private bool alreadyDead;
    /// <summary>
    /// Copy of the inspector maxHealt taken in Start, restored by Update when the boost item is
    /// locked.
    /// </summary>
    private float defaultMaxHealt;
    public bool Hitted = false;
    /// <summary>
    /// Cleared only for the duration of TakeDamageNoKnockback.
    /// </summary>
    private bool canKnockbackToPlayer = false;
    [SerializeField] private EnemyHealtBar enemyHealtBar;
    /// <summary>
    /// Time after which Update hides the enemy bar; each hit sets it 4 seconds ahead.
    /// </summary>
    private float timerToDeactiveBar;
    #endregion
    #region Methods
    /// <summary>
    /// Adds 100 to both values at once, with no tween, capped at the boosted maximum; with current
    /// 250 and cap 300, 350 exceeds 300 so both become 300.
    /// </summary>
    public void SetHealtToMaxWithAbilityBoostHP()
    {
        if (curentHealt + 100 > maxHealtBoostPlayer)
        {
            targetHealt = maxHealtBoostPlayer;
            curentHealt = maxHealtBoostPlayer;
        }
        else
        {
            targetHealt += 100;
            curentHealt += 100;
        }
    }
    /// <summary>
    /// CancelInvoke stops every pending invoke on this component, including a running health tween,
    /// before health is refilled. Removing the saved entry first leaves the key free for Add, and
    /// exceptions from either call are swallowed.
    /// </summary>
    public void ResetHealt()
    {
        CancelInvoke();
        PlayerMovement.Instance.ResetNextGM();
        SaveManager.Instance.ResetSpikes();


        curentHealt = maxHealt;
        targetHealt = curentHealt;


        try
        {
            SaveManager.Instance.data.healths.Remove(GetComponent<UniqueID>().ToString());
        }
        catch
        {

        }

        try
        {
            SaveManager.Instance.data.healths.Add(GetComponent<UniqueID>().ToString(), curentHealt);
        }
        catch
        {

        }
    }

    /// <summary>
    /// Does nothing unless this object is a boss; unlike the other overload it leaves player
    /// movement and spikes untouched.
    /// </summary>
    public void ResetHealt(bool isEnemy)
    {
        if (isBoss)
        {
            CancelInvoke();
            curentHealt = maxHealt;
            targetHealt = curentHealt;
            try
            {
                SaveManager.Instance.data.healths.Remove(GetComponent<UniqueID>().ToString());
            }
            catch
            {

            }
            SaveManager.Instance.data.healths.Add(GetComponent<UniqueID>().ToString(), curentHealt);
        }
    }

    public bool HasThirtyPercentHealt()
    {
        // With maxHealt 200 the threshold is 60; targetHealt is used, so the answer reflects a hit
        // at once, before the tween catches up.
        float threshold = maxHealt / 100 * 30;
        if (targetHealt <= threshold)
        {
            return true;
        }
        return false;
    }

    private void Start()
    {
        canGetDamageEnemy = true;
        canKnockbackToPlayer = true;
        Hitted = true;

        if (isEnemy)
        {
            // Only fills the list when the inspector left it empty, skipping sprites whose names
            // contain Background or RedBar so WhiteFlash does not swap their material.
            if (spriteRenderers.Count <= 0)
            {
                SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();

                foreach (var item in sprites)
                {
                    if (!item.name.Contains("Background") && !item.name.Contains("RedBar"))
                        spriteRenderers.Add(item);
                }
            }
        }

        defaultMaxHealt = maxHealt;

        // Zero means SetHealt was not called before Start, or was called with 0.
        if (curentHealtSetted != 0)
            curentHealt = curentHealtSetted;
        else
            curentHealt = maxHealt;


        if (!isEnemy)
        {
            abilityController = GetComponent<AbilityController>();
        }
        else
        {
            // Enemies need the XP spawner prefab for their death drop.
            xpSpawnerPrefab = (GameObject)Resources.Load("XPSpawner");
        }

        targetHealt = curentHealt;

        // These loads replace whatever was assigned in the inspector for the same fields.
        damageText = (GameObject)Resources.Load("TextDamage");
        blood = (GameObject)Resources.Load("BloodEffect");
        bloodPlayer = (GameObject)Resources.Load("bloodPlayer");
        //materials
        whiteMaterial = (Material)Resources.Load("whiteMaterial");
        blackMaterial = (Material)Resources.Load("blackMaterial");
        defaultMaterial = (Material)Resources.Load("Sprite-Lit-Default1");
        particleDeadEnemy = (GameObject)Resources.Load("DeadEffect");
        bloodOnWalls = (GameObject)Resources.Load("BloodOnWalls");

    }

    /// <summary>
    /// Sets all three values so the change shows at once and survives a later Start.
    /// </summary>
    public void SetHealt(float value)
    {
        curentHealtSetted = value;
        curentHealt = value;
        targetHealt = value;
    }

    /// <summary>
    /// isEnemy1 picks the effects and death handling, while the isEnemy field only decides the
    /// early exit. The default otherColor is transparent black and means the standard color.
    /// specialKnockPower goes to the player knockback.
    /// </summary>
    public void TakeDamage(float damage, bool isEnemy1, Transform transformHit, Color otherColor = new Color(),  string customText = "", float specialKnockPower = 10)
    {
        // Enemies ignore hits once dead or while canGetDamageEnemy is false; the player ignores
        // them after death.
        if (isEnemy)
        {
            if (alreadyDead || !canGetDamageEnemy)
            {
                return;
            }
        }
        else if (abilityController.IsDead)
        {
            return;
        }

        AbilityController controller;
        bool toDmg = true;
        TryGetComponent<AbilityController>(out controller);

        // An object with an AbilityController can refuse the hit through CanTakingDamage, which
        // shows Blocked and leaves health alone. Other objects take the enemy path: aggro, a
        // four-second bar, a flash and blood on walls.
        if (controller)
        {
            if (controller.CanTakingDamage)
            {
                targetHealt = targetHealt - damage;
                // Each tick removes one point, so a 30 damage hit takes about 30 ticks, roughly
                // 0.3 seconds, to show.
                InvokeRepeating("SmoothRemoveHealt", 0.01f, 0.01f);
            }
            else
            {
                toDmg = false;
            }
        }
        else
        {
            EnemyPatrol patrol;
            TryGetComponent<EnemyPatrol>(out patrol);
            if (patrol)
            {
                // Exceptions from GoOnPlayer are swallowed so the hit still applies.
                try
                {
                    patrol.GoOnPlayer();
                }
                catch
                {
                }
            }
            enemyHealtBar.ShowOrUnshow(true);
            timerToDeactiveBar = Time.time + 4;
            targetHealt = targetHealt - damage;
            StartCoroutine(WhiteFlash());
            Instantiate(bloodOnWalls, transform.position, Quaternion.identity);
            InvokeRepeating("SmoothRemoveHealt", 0.01f, 0.01f);
        }

        if (toDmg)
        {
            // The blood spawns at the first child whose name contains mid in any case, or at this
            // object's position if none matches.
            if (isEnemy1)
            {
                Vector3 effectPosition = transform.position;
                try
                {
                    var children = GetComponentsInChildren<Transform>();
                    foreach (var item in children)
                    {
                        if (item.name.ToLower().Contains("mid"))
                        {
                            effectPosition = item.transform.position;
                            break;
                        }
                    }

                }
                catch
                {
                }

                Instantiate(blood, effectPosition, Quaternion.identity);
            }
            else
            {
                Vector3 effectPosition = transform.position;
                try
                {
                    var children = GetComponentsInChildren<Transform>();
                    foreach (var item in children)
                    {
                        if (item.name.ToLower().Contains("mid"))
                        {
                            effectPosition = item.transform.position;
                            break;
                        }
                    }

                }
                catch
                {
                }

                Instantiate(bloodPlayer, effectPosition , Quaternion.identity);
                // Knockback is skipped for objects with a KnightController or while
                // TakeDamageNoKnockback has cleared the flag.
                if (canKnockbackToPlayer && GetComponent<KnightController>() == null)
                    StartCoroutine(PlayerMovement.Instance.KnockbackP(transformHit, specialKnockPower));
                canKnockbackToPlayer = true;
            }

            var damageObject = Instantiate(damageText, transform.position, Quaternion.identity).GetComponent<DamageIndactor>();
            // Custom text shows the rounded damage in brackets, so customText Crit with damage
            // 12.4 displays Crit(12).
            if (customText != "")
            {
                damageObject.SetSize(9);
                damageObject.SetDamageText($"{customText}({Mathf.Round(damage).ToString()})");
            }
            else
                damageObject.SetDamageText(damage);

            // Without a given color, hits with isEnemy1 true show white text and the rest red.
            if (otherColor == new Color())
            {
                if (isEnemy1)
                {
                    damageObject.SetColorText(Color.white);
                }
                else
                {
                    damageObject.SetColorText(Color.red);
                }
            }
            else
            {
                damageObject.SetColorText(otherColor);
            }
        }
        else
        {
            var damageObject = Instantiate(damageText, transform.position, Quaternion.identity).GetComponent<DamageIndactor>();

            damageObject.SetText("Blocked");
            damageObject.SetSize(9);
            damageObject.SetColorText(Color.yellow);
        }

        // The saved value is the target, not the displayed one, and it is written even when the
        // hit was blocked.
        try
        {
            SaveManager.Instance.data.healths.Remove(GetComponent<UniqueID>().ToString());
            SaveManager.Instance.data.healths.Add(GetComponent<UniqueID>().ToString(), targetHealt);
        }
        catch
        {

        }

        // deadEnemies and the health removal run on each lethal hit, while alreadyDead lets the
        // boss end, knockback, ripple and death coroutine run once.
        if (targetHealt <= 0 && isEnemy1 == true)
        {
            Sounds.PlaySound(Sounds.Sound.EnemyDie);
            SaveManager.Instance.data.deadEnemies.Add(GetComponent<UniqueID>().ToString());
            try
            {
                SaveManager.Instance.data.healths.Remove(GetComponent<UniqueID>().ToString());
            }
            catch
            {

            }
            if (!alreadyDead)
            {
                alreadyDead = true;
                if (GetComponent<MainBossEnemy>())
                    GetComponent<MainBossEnemy>().EnemyEnd();
                if (canKnockbackToPlayer)
                    StartCoroutine(PlayerMovement.Instance.KnockbackP(transformHit, specialKnockPower));

                try
                {
                    RipplePostProcessor.Instance.RipplEffect();
                }
                catch
                {
                }

                StartCoroutine(DeadEnemy());
            }
        }
        else if(targetHealt <= 0 && isEnemy1 == false)
        {
            try
            {
                SaveManager.Instance.data.healths.Remove(GetComponent<UniqueID>().ToString());
            }
            catch
            {
            }
            PlayerMovement.Instance.GetComponent<AbilityController>().CanMove = false;
            PlayerMovement.Instance.GetComponent<AbilityController>().CanChargeAtack = false;
            PlayerMovement.Instance.GetComponent<Animator>().StopPlayback();
            PlayerMovement.Instance.GetComponent<Animator>().SetTrigger("Dead");
            DeathScreen.Instance.ShowDeathScrren();
        }
    }

    /// <summary>
    /// Removes the enemy at once, with no effect, XP drop or save records.
    /// </summary>
    public void KillEnemy()
    {
        alreadyDead = true;
        if (parentToDestroy != null)
            Destroy(parentToDestroy);
        Destroy(gameObject);
    }

    public bool isAlreadyDead
    {
        get
        {
            return alreadyDead;
        }
    }

    private IEnumerator DeadEnemy()
    {
        // The effect defaults to the player's height; a child named exactly mid overrides it, and
        // the last match wins, unlike TakeDamage's first case-insensitive match.
        Vector3 effectPosition = new Vector2(transform.position.x, PlayerMovement.Instance.transform.position.y);
        Debug.Log("blackMaterial");

        foreach (var item in GetComponentsInChildren<Transform>())
        {
            if (item.name == "mid")
            {
                effectPosition = item.transform.position;
            }
        }

        var obj = Instantiate(particleDeadEnemy, effectPosition, Quaternion.identity);
        obj.GetComponent<DeadAnimationScript>().start = true;

        Sounds.PlaySound(Sounds.Sound.DeadSoundEnemy);

        yield return new WaitForSeconds(0.6f);

        // The int overload excludes the upper bound, so 2, 3 or 4 XP.
        int rndCount = UnityEngine.Random.Range(2, 5);

        BoxCollider2D collider;

        if (TryGetComponent<BoxCollider2D> (out collider))
        {
            collider.enabled = false;
        }
        // StartCoroutine runs SpawnXP up to its first yield, so the spawner is created before this
        // object is destroyed.
        StartCoroutine(SpawnXP(rndCount));
        if (parentToDestroy != null)
            Destroy(parentToDestroy);
        Destroy(gameObject);
    }

    /// <summary>
    /// The flag is read inside TakeDamage and set back after it, so the suppression lasts only this
    /// one hit.
    /// </summary>
    public void TakeDamageNoKnockback(float damage, bool isEnemy = false)
    {
        canKnockbackToPlayer = false;
        TakeDamage(damage, isEnemy, transform);
        canKnockbackToPlayer = true;
    }

    private IEnumerator WhiteFlash()
    {
        Debug.Log("whiteMaterial");
        // The push direction follows the sign of the player's x scale, read from its text form.
        int direction = 1;
        Vector3 plrLocScale = PlayerMovement.Instance.transform.localScale;
        if (plrLocScale.x.ToString().Contains("-"))
        {
            direction = -1;
        }

        // Non-slime enemies are shoved 0.5 units in that direction.
        if (GetComponent<SlimeEnemy>() == null)
            transform.position = new Vector3(transform.position.x + (0.5f * direction), transform.position.y);

        Hitted = true;

        foreach (var item in spriteRenderers)
        {
            if (item.name != "enemyDetect")
                item.material = whiteMaterial;
        }

        yield return new WaitForSeconds(0.15f);
        // Every listed renderer, including any skipped above, gets defaultMaterial after 0.15
        // seconds.
        foreach (var item in spriteRenderers)
        {
            item.material = defaultMaterial;
        }

    }
    #region Such tween anim
    void SmoothAddHealt()
    {
        // Steps one point per tick toward the target and clamps to it; CancelInvoke ends this and
        // any other invoke on the component.
        if (curentHealt != targetHealt)
        {
            curentHealt += 1;
            if (curentHealt >= targetHealt)
            {
                curentHealt = targetHealt;
                CancelInvoke();
            }
        }
        else
        {
            CancelInvoke();
        }
    }

    void SmoothRemoveHealt()
    {
        // Negative targets are clamped to 0 so the display stops at zero.
        if (targetHealt <= 0)
        {
            targetHealt = 0;
        }

        if (curentHealt != targetHealt)
        {
            curentHealt -= 1;
            if (curentHealt <= targetHealt)
            {
                curentHealt = targetHealt;
                CancelInvoke();
            }
        }
        else
        {
            CancelInvoke();
        }
    }
    #endregion

    private IEnumerator SpawnXP(int number)
    {
        Debug.Log(number);
        // The spawner appears 2 units above this object and receives the XP count through
        // SetNewValues.
        Instantiate(xpSpawnerPrefab, new Vector3(transform.position.x, transform.position.y + 2, transform.position.z), xpSpawnerPrefab.transform.rotation).GetComponent<NormalShooting>().SetNewValues(number);
        yield return new WaitForSeconds(0.15f);
    }

    public void AddHeal(float value)
    {
        targetHealt = targetHealt + value;
        InvokeRepeating("SmoothAddHealt", 0.01f, 0.01f);

        // The cap is applied after the tween starts, but the tween reads targetHealt each tick, so
        // with max 100, target 90 and a heal of 30 it stops at 100, not 120.
        if (targetHealt >= maxHealt)
            targetHealt = maxHealt;
    }

    #region Get/Set

    public float GetMaxHealt()
    {
        return maxHealt;
    }

    public float GetCurrentHealt(bool withMax = false)
    {
        if (withMax)
        {
            // With withMax true the result is a fraction, such as 45 of 60 giving 0.75.
            return (curentHealt / maxHealt);
        }
        else
            return curentHealt;
    }
    #endregion

    private void Update()
    {
        if(!isEnemy)
        {
            // The text shows the trailing display value, so it counts down during a tween.
            textCurHp.text = curentHealt.ToString() + "/" + maxHealt.ToString();
            if(abilityController.BoostHPItem.unlocked)
                maxHealt = maxHealtBoostPlayer;
            else
                maxHealt = defaultMaxHealt;
        }
        else
        {
            // Hides the bar once 4 seconds pass without a new hit.
            if (enemyHealtBar.IsShow())
                if (Time.time > timerToDeactiveBar)
                    enemyHealtBar.ShowOrUnshow(false);
        }
    }
    #endregion
}
