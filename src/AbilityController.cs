using Cinemachine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Class handling player abilities and actions.
/// </summary>
public class AbilityController : MonoBehaviour
{
    [Header("AbilityUnlocks")]

    /// <summary>
    /// Indicates whether player can glide.
    /// </summary>
    public bool Glide = false;
    public bool IsDead = false;

    [Header("AbilityUnlocksItems")]

    /// <summary>
    /// Item representing the Blink ability.
    /// </summary>
    public AbilityItem BlinkItem;

    /// <summary>
    /// Item representing the Dash ability.
    /// </summary>
    public AbilityItem DashItem;

    /// <summary>
    /// Item representing the One Jump ability.
    /// </summary>
    public AbilityItem OneJumpItem;

    /// <summary>
    /// Item representing the Double Jump ability.
    /// </summary>
    public AbilityItem DoubleJumpItem;

    /// <summary>
    /// Item representing the Triple Jump ability.
    /// </summary>
    public AbilityItem TripleJumpItem;

    /// <summary>
    /// Item representing the Charge Attack ability.
    /// </summary>
    public AbilityItem ChargeAttackItem;

    /// <summary>
    /// Item representing the Boost HP ability.
    /// </summary>
    public AbilityItem BoostHPItem;

    /// <summary>
    /// Item representing the Low HP High Damage ability.
    /// </summary>
    public AbilityItem LowHpHighDamageItem;

    /// <summary>
    /// Item representing the Magnet ability.
    /// </summary>
    public AbilityItem MagnetItem;

    /// <summary>
    /// Item representing the Combo ability.
    /// </summary>
    public AbilityItem ComboItem;

    /// <summary>
    /// Item representing the Vampir ability.
    /// </summary>
    public AbilityItem VampirItem;

    /// <summary>
    /// Item representing the Blesk ability.
    /// </summary>
    public AbilityItem BleskItem;

    /// <summary>
    /// Item representing the Power Up ability.
    /// </summary>
    public AbilityItem PowerUpItem;

    [Header("State")]
    /// <summary>
    /// Indicates whether the player can take damage.
    /// </summary>
    public bool CanTakingDamage = true;

    /// <summary>
    /// Indicates whether the player can give damage.
    /// </summary>
    public bool CanGivingDamage = true;

    /// <summary>
    /// Indicates whether the player can move.
    /// </summary>
    public bool CanMove = true;

    /// <summary>
    /// Indicates whether the player can charge an attack.
    /// </summary>
    public bool CanChargeAtack = true;

    /// <summary>
    /// Indicates whether the player can attack.
    /// </summary>
    public bool CanAttack = true;

    /// <summary>
    /// Indicates whether the player is pushing.
    /// </summary>
    public bool Pushing = false;

    /// <summary>
    /// Toggle for gliding.
    /// </summary>
    [SerializeField] private Toggle GlideT;

    /// <summary>
    /// Toggle for double jump.
    /// </summary>
    [SerializeField] private Toggle DoubleJumpT;

    /// <summary>
    /// Script for object that can be pushed.
    /// </summary>
    [SerializeField] private PushObj pushObj;

    private float normalCamSize = 10f;
    /// <summary>
    /// Start overwrites this with normalCamSize + 5, so the zoomed-out size used at runtime is 15,
    /// not 17.
    /// </summary>
    private float unzoomCamSize = 17f;
    private CinemachineVirtualCamera cam;
    private Rigidbody2D rb;
    private bool started = false;

    private float currentCamSize;
    private float startCamSize;
    private bool isNormalCam;
    private bool changingCam;

    private void Start()
    {
        pushObj = GetComponent<PushObj>();
        CanAttack = true;

        // If several cameras share this name, the last one found wins; if none does, cam stays
        // null and the zoom coroutine throws when it sets the lens.
        foreach (var vcam in GameObject.FindObjectsOfType<CinemachineVirtualCamera>())
        {
            if (vcam.name == "CM vcam1")
            {
                cam = vcam;
            }
        }
        unzoomCamSize = normalCamSize + 5f;
        currentCamSize = normalCamSize;
        isNormalCam = true;

        rb = GetComponent<Rigidbody2D>();
    }

    
    /// <summary>
    /// Updates player abilities based on unlocks.
    /// </summary>
    public void UpdateAbilities()
    {
        // Only AbilityItem assets that are currently loaded are written into the save data.
        foreach (AbilityItem item in Resources.FindObjectsOfTypeAll(typeof(AbilityItem)))
        {
            try
            {
                // Removing the Id first lets Add overwrite an existing entry; the try keeps a
                // failed Remove from stopping the loop. Two items with the same Id leave the later
                // one's value.
                SaveManager.Instance.data.unlockedAbilities.Remove(item.Id); 
            }
            catch { }
            SaveManager.Instance.data.unlockedAbilities.Add(item.Id, item.unlocked);
        }
    }

    private void Update()
    {

        if (pushObj.joinedOnBlock)
        {
            Pushing = true;
        }
        else
        {
            Pushing = false;
        }


        // Zoom works only in the Cave and Forest scenes, outside cutscenes, and while the body is
        // at rest.
        if(SceneManager.GetActiveScene().name.ToString() == "Cave" || SceneManager.GetActiveScene().name.ToString() == "Forest")
        {
            if(!SaveManager.Instance.isCutScene && rb.velocity == Vector2.zero)
            {
                // A Z press only marks the change; the coroutine starts on a later frame when the
                // same conditions still hold. If the player is moving, the start waits until they
                // stop.
                if (Input.GetKeyDown(KeyCode.Z) && !changingCam)
                {
                    startCamSize = currentCamSize;
                    // Exact float comparison works because the coroutine always ends by setting
                    // currentCamSize to exactly endSize.
                    if (startCamSize == normalCamSize)
                    {
                        isNormalCam = true;
                    }
                    else
                    {
                        isNormalCam = false;
                    }
                    changingCam = true;

                }
                else if (changingCam && !started)
                {
                    started = true;
                    // This toggles the zoom: from the normal size it zooms out (10 to 15), from
                    // any other size it goes back to 10.
                    if (isNormalCam)
                    {
                        
                        StartCoroutine(ChangeCamSize(startCamSize, unzoomCamSize, 1));
                    }
                    else
                    {
                        
                        StartCoroutine(ChangeCamSize(startCamSize, normalCamSize, 1));
                    }   
                }
            }
        }
    }

    public void BackToNormalCam()
    {
        // This runs only when the camera is fully zoomed out and no change is running. It ignores
        // the scene and the player's velocity.
        if(currentCamSize == unzoomCamSize && !changingCam && !started)
        {
            started = true;

        startCamSize = currentCamSize;
        changingCam = true;
        if (startCamSize == normalCamSize)
        {
            isNormalCam = true;
        }
        else
        {
            isNormalCam = false;
        }
        StartCoroutine(ChangeCamSize(startCamSize, normalCamSize, 1));
        }
    }
    private IEnumerator ChangeCamSize(float startSize, float endSize, float duration)
    {
        float elapsed = 0f;

        // elapsed grows by 0.1 per frame, not by deltaTime, so a duration of 1 lasts about ten
        // frames at any frame rate. For 10 to 15 the sizes are 10, 10.5 … 14.5, then a snap to 15.
        while (elapsed < duration)
        {
            currentCamSize = Mathf.Lerp(startSize, endSize, (elapsed / duration));
            elapsed += 0.1f;
            cam.m_Lens.OrthographicSize = currentCamSize;
            yield return null;
        }
        currentCamSize = endSize;
        cam.m_Lens.OrthographicSize = currentCamSize;
        changingCam = false;
        // started is cleared half a second after changingCam, so no new zoom can start during that
        // time.
        yield return new WaitForSeconds(0.5f);
        started = false;
    }
}
