/*
 * Drives a 2D player character in Unity. Update reads keyboard input and sets state, FixedUpdate
 * applies walking velocity, extra gravity and slope friction, and coroutines run timed moves such
 * as dash, blink, jump and several knockbacks. Ground, wall, platform and landing states come from
 * overlap circles and raycasts against layer masks. Update acts as a chain of gates: death, a
 * movement lock or cutscene, an active dash or blink, an air attack and pushing a block each
 * return early, before later input is read. Flags such as isDashing, isBlinking, knockbacking and
 * airAttacking are shared by the coroutines and both update loops. Several paths write
 * rb.gravityScale, restoring either the value captured in Start or a fixed 1.
 */
using Cinemachine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class PlayerMovement : MonoBehaviour
{
    [Header("Movement")]
    private float horizontal;
    [SerializeField] private float speed = 8f;
    /// <summary>
    /// Recomputed in Update from the jump unlock items. jumpsCurrent is spent by Jump and refilled
    /// on landing, on first wall contact and whenever jumpsMax changes.
    /// </summary>
    [SerializeField] private int jumpsMax;
    [SerializeField] private int jumpsCurrent;
    [SerializeField] private bool isJumping;
    [SerializeField] private float landingDistance;//Dependendo do tamnho do chão deixe valores diferentes
    [SerializeField] private bool isDashing;
    [SerializeField] private bool isBlinking;
    /// <summary>
    /// Blink distance actually used. BlinkShow moves it in 0.1 steps and clamps it to the range 0
    /// to blinkingPower.
    /// </summary>
    [SerializeField] private float curBlinkingPower;
    [SerializeField] private LayerMask dontTroghLayer;
    /// <summary>
    /// Preview object shown at the blink target while X is held. Flip mirrors its scale from
    /// shadowScale.
    /// </summary>
    [SerializeField] GameObject nextGM;


    [Header("WallJump")]
    [SerializeField] private Transform checkWall;
    [SerializeField] private float radiusCheck;
    [SerializeField] private LayerMask wallLayer;
    [SerializeField] private bool isWallSliding;
    /// <summary>
    /// Deadline after first wall contact. Once it passes, the wall slide ends. Start forces
    /// wallJumpTime to 0.5, overriding the inspector value.
    /// </summary>
    [SerializeField] private float jumpTime;
    [SerializeField] private float wallJumpTime;
    [SerializeField] private float minWallSlideSpeed;
    [SerializeField] private float maxWallSlideSpeed;
    /// <summary>
    /// Ramps from minWallSlideSpeed toward maxWallSlideSpeed by 0.1 per frame while sliding.
    /// </summary>
    [SerializeField] private float currentWallSlideSpeed;//Dando Init
    /// <summary>
    /// Set on first wall contact and cleared only by Flip, so a new slide starts only after the
    /// player turns around.
    /// </summary>
    [SerializeField] private bool canWallJump;


    [Header("Jump")]
    [SerializeField] private float jumpingPower = 16f;
    [SerializeField] private bool isFacingRight = true;


    [Header("Dash")]
    [SerializeField] private bool canDash = true;
    [SerializeField] private float dashingPower = 24f;
    [SerializeField] private float dashingTime = 0.2f;
    [SerializeField] private float dashingCooldown = 1f;


    [Header("Blink")]
    [SerializeField] private bool canBlink = true;
    [SerializeField] private float blinkingPower = 24f;
    [SerializeField] private float blinkingTime = 0.2f;
    [SerializeField] private float blinkingCooldown = 1f;


    [Header("Gravity")]
    [SerializeField] private float directionFall = 1f;
    [SerializeField] private float directionCheck = 0.2f;
    [SerializeField] private float strengGravity = 0.2f;


    [Header("Glide")]
    [SerializeField] private float glidingSpeed;
    /// <summary>
    /// Rigidbody gravity captured in Start, restored after gliding and after a dash.
    /// </summary>
    [SerializeField] private float gravityScaleRB;
    [SerializeField] private bool isGliding;



    [Header("Other")]
    [SerializeField] private Rigidbody2D rb;
    [SerializeField] private Transform groundCheck;
    [SerializeField] private LayerMask groundLayer;
    [SerializeField] private LayerMask platformLayer;
    [SerializeField] private TrailRenderer tr;
    [SerializeField] private PushObj pushObj;

    /// <summary>
    /// Unflipped localScale.x from Start. Comparing against -toFlip tells Update which way the
    /// player faces.
    /// </summary>
    private float toFlip;
    private bool knockbacking;

    [SerializeField] private AbilityController abilityController;

    /// <summary>
    /// Assigned in Awake, so with several instances the last one to wake is the one exposed.
    /// </summary>
    public static PlayerMovement Instance;

    [SerializeField] private AudioClip m_JumpSound;           // the sound played when character leaves the ground.
    [SerializeField] private AudioClip m_LandSound;           // the sound played when character touches back on ground.

    [SerializeField] private AudioSource m_AudioSource;
    [Header("FootSteps")]
    [SerializeField] private List<AudioClip> m_FootstepSounds = new List<AudioClip>();

    [SerializeField] private TerrainChecker terrainChecker;
    [SerializeField] private float timeToNextStep;
    /// <summary>
    /// Next time a footstep may play. FixedUpdate advances it by timeToNextStep.
    /// </summary>
    float timerSteps;

    private void Awake()
    {
        Instance = this;
        // Overrides the serialized knockBackPower. Each knockback coroutine sets it again anyway.
        knockBackPower = 10;
    }
    private void PlayFootStepAudio()
    {
        terrainChecker.CheckLayers();

        if (!IsGrounded() || horizontal == 0 || SaveManager.Instance.isCutScene)
        {
            // Sets the timer one second in the past, so a step plays on the first physics step
            // after walking resumes.
            timerSteps = Time.time - 1;
            return;
        }
        // pick & play a random footstep sound from the array,
        // excluding sound at index 0
        int n = UnityEngine.Random.Range(1, m_FootstepSounds.Count);
        m_AudioSource.clip = m_FootstepSounds[n];
        m_AudioSource.PlayOneShot(m_AudioSource.clip);
        // move picked sound to index 0 so it's not picked next time
        m_FootstepSounds[n] = m_FootstepSounds[0];
        m_FootstepSounds[0] = m_AudioSource.clip;
    }
    /// <summary>
    /// Copies the collection's clips into this component's own list, so the reordering in
    /// PlayFootStepAudio does not touch the collection's list. Also replaces the jump and land
    /// clips.
    /// </summary>
    public void SwapFootsteps(FootStepCollection collection)
    {
        m_FootstepSounds.Clear();

        for (int i = 0; i < collection.footstepSounds.Count; i++)
        {
            m_FootstepSounds.Add(collection.footstepSounds[i]);
        }

        m_JumpSound = collection.jumpSound;
        m_LandSound = collection.landSound;
    }


    void Start()
    {
        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
        wallJumpTime = 0.5f;
        // Child particle systems are sorted by name: "Air" is the air-jump dust, up to three
        // "wall" systems become slide dust, and every other system overwrites dustParticleJump, so
        // the last unmatched one wins.
        foreach(var particle in particles)
        {
            if (particle.name.Contains("Air")) dustParticleJumpAir = particle;
            else if (particle.name.Contains("wall") && dustParticleWall.Count < 3)
            {
                dustParticleWall.Add(particle);
            }
            else dustParticleJump = particle;
        } 

        platforms = new List<Collider2D>();

        toFlip = transform.localScale.x;
        animator = GetComponent<Animator>();
        jumpsCurrent = jumpsMax;
        abilityController = GetComponent<AbilityController>();
        curBlinkingPower = blinkingPower;
        gravityScaleRB = rb.gravityScale;
        pushObj = GetComponent<PushObj>();
        // Captured once. Flip mirrors this stored scale rather than the preview's current scale.
        shadowScale = nextGM.transform.localScale;
        try
        {
            terrainChecker = GetComponentInChildren<TerrainChecker>();
        }
        catch
        {

        }
        cl = GetComponent<CapsuleCollider2D>();
    }

    private List<Collider2D> platforms;
    /// <summary>
    /// Plays the timeline on the first Camera found, locks input through isCutScene and arms
    /// timerEnd. Four seconds later Update fires "Dead" and shows the death screen.
    /// </summary>
    public void PlayEnd()
    {
        FindObjectOfType<Camera>().GetComponent<PlayableDirector>().Play();
        SaveManager.Instance.isCutScene = true;
        Input.ResetInputAxes();
        rb.velocity = Vector2.zero;
        timerEnd = Time.time + 4;
    }
    /// <summary>
    /// Passing false suspends the player in the air. Zero gravity and airAttacking make Update zero
    /// the velocity every frame and skip input. Passing true restores a gravity scale of 1, not
    /// gravityScaleRB.
    /// </summary>
    public void SetGravity(bool gravityOn)
    {
        if (!gravityOn)
        {
            airAttacking = true;
            rb.gravityScale = 0;
            
        }
        else
        {
            airAttacking = false;
            rb.gravityScale = 1;
        }
    }
    /// <summary>
    /// Sets each listed platform effector's rotationalOffset back to 0, removing entries as it
    /// goes. Any exception is swallowed.
    /// </summary>
    void RotateOffset()
    {
        try
        {
            for (int i = 0; i < platforms.Count; i++)
            {
                platforms[i].GetComponent<PlatformEffector2D>().rotationalOffset = 0;
                platforms.RemoveAt(i);

            }
        }
        catch
        {

        }
    }
    /// <summary>
    /// Platform most recently dropped through, used as a fallback when the current hit has no
    /// trigger script.
    /// </summary>
    private Collider2D platform;

    /// <summary>
    /// Inspector-visible mirrors of the IsGravity, IsGrounded and IsLanding checks, refreshed in
    /// Update.
    /// </summary>
    [SerializeField] private bool gravity;
    [SerializeField] private bool grounded;
    [SerializeField] private bool landing;
    private Animator animator;
    private float flippedScaleX;
    /// <summary>
    /// Facing sign, +1 or -1. It multiplies dash velocity, blink offset, glide tilt and blink rays.
    /// </summary>
    public float scale;
    Vector3 shadowScale;
    Vector3 knockbackTarget;
    float knockbackTime;
    /// <summary>
    /// Guards against starting a second BlinkShow repeat while one is running. BlinkShow clears it
    /// when it stops.
    /// </summary>
    bool calledBlinkShow;
    bool airAttacking;

    [SerializeField] public ParticleSystem dustParticle;
    [SerializeField] private ParticleSystem dustParticleJump;
    [SerializeField] private ParticleSystem dustParticleJumpAir;
    /// <summary>
    /// Zero means no end sequence is pending. PlayEnd sets it and Update clears it when it fires.
    /// </summary>
    float timerEnd;
    float idleTimer;
    float idleTimerRunning;
    bool idleTimerSetted;
    /// <summary>
    /// When true, the idle timer, the IsGround animator updates and the slope check are all
    /// skipped.
    /// </summary>
    [SerializeField] bool isLife;

    [Space(50f)]
    [Header("Slopes")]
    Vector2 colliderSize;
    private Vector2 slopeNormalPerp;
    private float slopeDownAngle;
    private float slopeDownAngleOld;
    private float slopeSideAngle;
    private bool canWalkOnSlope;
    [SerializeField] private float maxSlopeAngle;
    [SerializeField] private float slopeCheckDistance;
    private Collider2D cl;
    [SerializeField] private PhysicsMaterial2D noFriction;
    [SerializeField] private PhysicsMaterial2D fullFriction;
    [SerializeField] Transform slopePoint;


    private bool startingJump;
    private bool isOnSlope;

    float timerCanAttack;
    float timerDashUp;

    /// <summary>
    /// While true, FixedUpdate adds no extra gravity, so DashDown keeps its fixed -10 fall.
    /// </summary>
    bool dashingDown;
    void Update()
    {
        // Runs before every gate, so the freeze from SetGravity(false) holds even when dead or in
        // a cutscene.
        if (airAttacking)
        {
            rb.velocity = Vector2.zero;
        }
        if(!abilityController.CanAttack && Time.time> timerCanAttack)
        {
            abilityController.CanAttack = true;
        }
        if(timerEnd != 0 && Time.time > timerEnd)
        {
            timerEnd = 0;
            animator.SetTrigger("Dead");
            FindObjectOfType<DeathScreen>().ShowDeathScrren();
        }
        // A dead player is frozen and none of the input below is read.
        if(abilityController.IsDead)
        {
            rb.velocity = Vector2.zero;
            return;
        }
        if (!isLife)
        {
            // Arms a 7-second timer while idle, then fires LongIdle and opens a 2-second window.
            // Example: idle at t=0 arms t=7, LongIdle fires at t=7, and at t=9 the second clause
            // re-arms the timer for t=16.
            if (animator.GetBool("IsIdle") || Time.time >= idleTimerRunning)
            {
                if (!idleTimerSetted)
                {
                    idleTimerSetted = true;
                    idleTimer = Time.time + 7f;

                }
                else if (idleTimerSetted && Time.time >= idleTimer)
                {
                    idleTimerSetted = false;
                    idleTimerRunning = Time.time + 2;
                    animator.SetBool("IsIdle", false);
                    animator.SetTrigger("LongIdle");
                }
            }
        }
        else
        {
            idleTimerSetted = false;
        }
        if (IsGrounded())
        {
            grounded = true;
        }
        else
        {
            grounded = false;
        }

        if (IsGravity())
        {
            gravity = true;
        }
        else
        {
            gravity = false;
        }

        if (IsLanding())
        {
            landing = true;
        }
        else
        {
            landing = false;
        }

        if(!abilityController.CanMove || SaveManager.Instance.isCutScene)
        {
            dustParticle.gameObject.SetActive(false);
            animator.SetBool("IsIdle", true);
            animator.SetBool("IsWalking", false);
            horizontal = 0;
            // Velocity is not zeroed during knockback, so the knockback impulse survives the
            // movement lock.
            if (!knockbacking)
            {
                rb.velocity = Vector2.zero;
            }
            return;
        }

        // jumpsMax is reassigned only when it differs from the target, so jumps refill once per
        // unlock change. Example: unlocking TripleJump on top of DoubleJump sets jumpsMax and
        // jumpsCurrent to 3.
        if (abilityController.DoubleJumpItem.unlocked && jumpsMax != 3 && abilityController.DoubleJumpItem.unlocked && abilityController.TripleJumpItem.unlocked) 
        {
            jumpsMax = 3;
            jumpsCurrent = jumpsMax;
        }
        else if (abilityController.OneJumpItem.unlocked && jumpsMax != 2 && abilityController.DoubleJumpItem.unlocked && !abilityController.TripleJumpItem.unlocked)
        {
            jumpsMax = 2;
            jumpsCurrent = jumpsMax;
        }
        else if (abilityController.OneJumpItem.unlocked && jumpsMax != 1 && !abilityController.DoubleJumpItem.unlocked && !abilityController.TripleJumpItem.unlocked)
        {
            jumpsMax = 1;
            jumpsCurrent = jumpsMax;
        }
        else if (!abilityController.OneJumpItem.unlocked && jumpsMax != 0 && !abilityController.DoubleJumpItem.unlocked && !abilityController.TripleJumpItem.unlocked)
        {
            jumpsMax = 0;
            jumpsCurrent = jumpsMax;
        }
        // During a dash or blink the coroutine owns the velocity, so input, gliding and flipping
        // are skipped.
        if (isDashing || isBlinking)
        {
            return;
        }
        if (startingJump)
        {
            cl.sharedMaterial = noFriction;
        }

        if(!isLife)
        {
            if (IsLanding())
            {
                animator.SetBool("IsGround", true);
            }
            else
            {
                animator.SetBool("IsGround", false);
            }
        }
        
        if(transform.localScale.x == -toFlip)
        {
            scale = -1;
        }
        else
        {
            scale = 1;
        }

        if (!airAttacking)
        {
            if (!knockbacking)
            {
                // Gliding needs Space held, no ground, no upward speed, Glide enabled and
                // DoubleJump still locked. The body tilts -30 degrees times scale and falls at a
                // constant glidingSpeed with gravity off.
                if (Input.GetKey(KeyCode.Space) && !IsGrounded() && !abilityController.DoubleJumpItem.unlocked && rb.velocity.y <= 0 && abilityController.Glide)
                {

                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, -30 * scale);
                    isGliding = true;
                    rb.gravityScale = 0;
                    tr.emitting = true;
                    rb.velocity = new Vector2(rb.velocity.x, -glidingSpeed);
                }
                else if (isGliding)
                {
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
                    isGliding = false;
                    tr.emitting = false;
                    rb.gravityScale = gravityScaleRB;
                }
            }
        }

        horizontal = Input.GetAxisRaw("Horizontal");//Pegando a horizontal

        if (IsGrounded() && horizontal != 0)
        {
            if (pushObj.joinedOnBlock)
            {
                animator.SetBool("IsWalking", false);
                // The string check tests the sign of scale. Pushing forward needs right input
                // while facing right, and anything else plays push-back.
                if (horizontal > 0 && !scale.ToString().Contains("-"))
                {
                    animator.SetBool("IsPushing", true);
                }
                else
                {
                    animator.SetBool("IsPushingBack", true);
                }
            }
            else
            {
                dustParticle.gameObject.SetActive(true);
                animator.SetBool("IsWalking", true);
            }
            animator.SetBool("IsIdle", false);
        }
        else
        {
            if (pushObj.joinedOnBlock)
            {
                animator.SetBool("IsPushing", false);
                animator.SetBool("IsPushingBack", false);
            }
            else if(!isWallSliding)//Importante
            {
                animator.SetBool("IsIdle", true);
            }
            animator.SetBool("IsWalking", false);
            dustParticle.gameObject.SetActive(false);
        }

        if (airAttacking)
        {
            return;
        }

        // Space while attached to a block detaches it. The pushing return below then skips jumping
        // for this frame.
        if(Input.GetKeyDown(KeyCode.Space) && pushObj.joinedOnBlock)
        {
            pushObj.Deactive();
        }

        if (pushObj.joinedOnBlock)
        {
            return;
        }

        // isJumping turns true only 0.3 s after takeoff, in Jump, so the still-grounded takeoff
        // frames do not refill jumps or play the land sound.
        if(isJumping && IsGrounded())
        {
            m_AudioSource.PlayOneShot(m_LandSound);
            isJumping = false;
            startingJump = false;

            jumpsCurrent = jumpsMax;
        }

        if(Input.GetKeyDown(KeyCode.LeftShift) && canDash && abilityController.DashItem.unlocked)//Pegando a entrada do input
        {
            StartCoroutine(Dash());
        }
        if (Input.GetKey(KeyCode.X) && canBlink && abilityController.BlinkItem.unlocked)//Pegando a entrada do input
        {
            nextGM.SetActive(true);
            // The target sits curBlinkingPower minus 0.5 ahead. Example: scale -1 and power 5 put
            // the preview 4.5 units left.
            nextGM.transform.position = new Vector2(transform.position.x + (scale * curBlinkingPower - (scale * 0.5f)), transform.position.y);
        }
        else if (Input.GetKeyUp(KeyCode.X) && canBlink && abilityController.BlinkItem.unlocked)//Pegando a entrada do input
        {
            StartCoroutine(Blink());
        }

        if(abilityController.BlinkItem.unlocked)
        {
            // A hit at curBlinkingPower means the path is blocked and the distance should shrink.
            // No hit at 0.1 further means there is room to grow. Either case starts BlinkShow
            // until the edge is found.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.right * scale, curBlinkingPower, dontTroghLayer);
            RaycastHit2D hit2 = Physics2D.Raycast(transform.position, Vector2.right * scale, curBlinkingPower + 0.1f, dontTroghLayer);


            if(hit.collider && !calledBlinkShow || !hit2.collider && !calledBlinkShow)
            {
                calledBlinkShow = true;
                InvokeRepeating("BlinkShow", 0.01f, 0.001f);
            }
        }

        // S plus Space drops through the collider under the feet instead of jumping. If the
        // trigger lookup or coroutine start throws, the previous platform's trigger is used.
        if(Input.GetKey(KeyCode.S) && Input.GetKeyDown(KeyCode.Space))//IsPlatForm diferente do IsGrounded, pois IsGrounded pega o cenario e IsPlatfor só as plataforas, pegando só elas dessa forma fica mais fácil descer as plataformas
        {
            Collider2D hit;
            if(IsPlatform(out hit))
            {
                try
                {
                    OnTriggerPlayerToPlatform platformTrigger = hit.GetComponentInChildren<OnTriggerPlayerToPlatform>();
                    StartCoroutine(platformTrigger.RotateOffset());
                }

                catch
                {
                    OnTriggerPlayerToPlatform platformTrigger = platform ? platform.GetComponentInChildren<OnTriggerPlayerToPlatform>() : null;
                    if (platformTrigger) StartCoroutine(platformTrigger.RotateOffset());
                }
                platform = hit;
            }
        }
        else
        {
            // A jump is allowed when grounded with jumps left, or in the air after an earlier jump
            // with jumps left. Falling off a ledge without jumping gives no air jump.
            if (Input.GetButtonDown("Jump") && IsGrounded() && jumpsCurrent > 0 || Input.GetButtonDown("Jump") && jumpsCurrent > 0 && isJumping)//Pegando a entrada do input
            {
                startingJump = true;
                cl.sharedMaterial = noFriction;
                if (IsGrounded())
                {
                    m_AudioSource.PlayOneShot(m_JumpSound);
                    dustParticleJump.Play();
                }
                else
                {
                    if (!isWallSliding && !IsWall())
                    {
                        // The air-jump sound follows the remaining count. With triple unlocked, 2
                        // left plays the double sound and 1 left plays the triple sound. With only
                        // double unlocked, 1 left plays the double sound.
                        if ((abilityController.DoubleJumpItem.unlocked && jumpsCurrent == 1 && !abilityController.TripleJumpItem.unlocked) || (abilityController.DoubleJumpItem.unlocked && jumpsCurrent == 2 && abilityController.TripleJumpItem.unlocked))
                        {
                            Sounds.PlaySound(Sounds.Sound.DoubleJumpSound);
                        }
                        if (abilityController.TripleJumpItem.unlocked && jumpsCurrent == 1)
                        {
                            Sounds.PlaySound(Sounds.Sound.TripleJumpSound);
                        }
                    }

                    dustParticleJumpAir.Play();
                }
                StartCoroutine(Jump());
            }

            // Releasing Jump while rising halves upward speed, giving shorter hops on a tap.
            if (Input.GetButtonUp("Jump") && rb.velocity.y > 0) // Soltando a entrada do input
            {
                startingJump = true;
                cl.sharedMaterial = noFriction;
                rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y * 0.5f);
            }
        }

        Collider2D hitPlat;
        // Standing on a platform with an enabled PlatformOnTimeDestroy starts its timer on every
        // frame of contact.
        if (IsPlatform(out hitPlat))
        {
                PlatformOnTimeDestroy platformOnTimeDestroy = null;
                hitPlat.TryGetComponent(out platformOnTimeDestroy);
                if (platformOnTimeDestroy != null && platformOnTimeDestroy.enabled)
                {
                    platformOnTimeDestroy.StartTimer();
                }
            
        }

        // First contact with a wall while airborne refills jumps, starts sliding and sets the
        // slide deadline.
        if (IsWall() && !IsGrounded() && !canWallJump)
        {
            Sounds.PlaySound(Sounds.Sound.SlideWall);
            canWallJump = true;
            jumpsCurrent = jumpsMax;
            isWallSliding = true;
            jumpTime = Time.time + wallJumpTime;
        }
        else
        {
            if ((jumpTime < Time.time && canWallJump) || !IsWall())
            {
                foreach(var particle in dustParticleWall)
                {
                    particle.Stop();
                }
                currentWallSlideSpeed = minWallSlideSpeed;
                isWallSliding = false;
            }
            else if (Physics2D.Raycast(transform.position, Vector2.down, 2.5f, groundLayer) && isWallSliding && IsWall())
            {
                animator.SetTrigger("QuickIdle");
                foreach (var particle in dustParticleWall)
                {
                    particle.Stop();
                }
                currentWallSlideSpeed = minWallSlideSpeed;
                isWallSliding = false;
            }
            
        }
        if (isWallSliding)
        {
            foreach (var particle in dustParticleWall)
            {
                particle.Play();
            }
            animator.SetBool("IsIdle", false);
            animator.SetBool("IsWalking", false);
            animator.SetTrigger("WallSlide");
            // Slide speed grows 0.1 per frame up to the cap. Example: min 1 and max 3 reach the
            // cap after 20 frames. Only downward speed is clamped.
            if (currentWallSlideSpeed >= maxWallSlideSpeed)
            {
                currentWallSlideSpeed = maxWallSlideSpeed;
            }

            else
            {
                currentWallSlideSpeed += 0.1f;
            }

            rb.velocity = new Vector2(rb.velocity.x, Mathf.Clamp(rb.velocity.y, -currentWallSlideSpeed, float.MaxValue));
        }

        if (!pushObj.joinedOnBlock)
        {
            Flip();//Virando o player pro lado correto
        }
        
    }


    public float GetHorizontal()
    {
        return horizontal;
    }

    void FixedUpdate()
    {
        if (!abilityController.CanMove)
        {
            return;
        }
        if (isDashing || isBlinking || airAttacking)
        {
            return;
        }

        // Extra downward force applies only when the IsGravity ray misses ground, and not while
        // gliding, dashing down or charging. Falling speed is zeroed once a platformLayer collider
        // is within 0.3 of groundCheck.
        if (!IsGravity() && !isGliding && !dashingDown && !GetComponent<PlayerCombat>().IsCharging)
        {
            rb.AddForce(Vector2.down * strengGravity);
            if (rb.velocity.y < 0 && Physics2D.OverlapCircle(groundCheck.position, 0.3f, platformLayer) != null)
            {
                rb.velocity = new Vector2(rb.velocity.x, 0);
            }
        }

        if (!isWallSliding && IsGrounded() && !isLife && !knockbacking)
        {
            SlopeCheck();
        }
        if (!knockbacking)
        {
            // Horizontal velocity is overwritten every physics step, except during knockback so
            // the impulse is not cancelled. Any motion returns the camera to normal.
            rb.velocity = new Vector2(horizontal * speed, rb.velocity.y);//Andando
            if (rb.velocity != Vector2.zero)
            {
                abilityController.BackToNormalCam();
            }

            if (Time.time > timerSteps)
            {
                timerSteps = Time.time + timeToNextStep;
                PlayFootStepAudio();
            }
        }






    }
    void SlopeCheck()
    {
        Vector2 checkPos = slopePoint.position;

        SlopeCheckHorizontal(checkPos);
        SlopeCheckVertical(checkPos);
    }
    /// <summary>
    /// Rays to both sides from slopePoint. A front hit takes priority for slopeSideAngle.
    /// </summary>
    void SlopeCheckHorizontal(Vector2 checkPos)
    {
        RaycastHit2D slopeHitFront = Physics2D.Raycast(checkPos, transform.right, slopeCheckDistance, groundLayer);
        RaycastHit2D slopeHitBack = Physics2D.Raycast(checkPos, -transform.right, slopeCheckDistance, groundLayer);
        if (slopeHitFront)
        {
            isOnSlope = true;
            slopeSideAngle = Vector2.Angle(slopeHitFront.normal, Vector2.up);
        }
        else if (slopeHitBack)
        {
            isOnSlope = true;
            slopeSideAngle = Vector2.Angle(slopeHitBack.normal, Vector2.up);
        }
        else
        {
            slopeSideAngle = 0f;
            isOnSlope = false;
        }


    }

    void SlopeCheckVertical(Vector2 checkPos)
    {
        RaycastHit2D slopeHit = Physics2D.Raycast(checkPos, Vector2.down, slopeCheckDistance, groundLayer);
        if (slopeHit)
        {

            slopeNormalPerp = Vector2.Perpendicular(slopeHit.normal).normalized;

            slopeDownAngle = Vector2.Angle(slopeHit.normal, Vector2.up);

            // A change in the ground angle between checks also marks the player as on a slope.
            if (slopeDownAngle != slopeDownAngleOld)
            {
                isOnSlope = true;
            }

            slopeDownAngleOld = slopeDownAngle;

            Debug.DrawRay(slopeHit.point, slopeNormalPerp, Color.red);
            Debug.DrawRay(slopeHit.point, slopeHit.normal, Color.green);
        }
        // Full friction holds the player still on a slope when there is no input. Moving, jumping
        // and knockback use no friction so motion is not dragged.
        if (isOnSlope && horizontal == 0 && !startingJump && !knockbacking)
        {
            cl.sharedMaterial = fullFriction;
        }
        else
        {
            cl.sharedMaterial = noFriction;
        }

    }

    /// <summary>
    /// Uses the same circle and groundLayer as IsGrounded, but also returns the collider hit, or
    /// null.
    /// </summary>
    bool IsPlatform(out Collider2D platform)//Pegando os objetos que o player esta em cima
    {
        Collider2D coll = Physics2D.OverlapCircle(groundCheck.position, directionCheck, groundLayer);
        platform = coll;
        return coll ? true : false;
    }
    public bool IsGrounded()//Pegando o chão
    {
        return Physics2D.OverlapCircle(groundCheck.position, directionCheck, groundLayer) != null;
    }
    bool IsGravity()
    {
        return Physics2D.Raycast(transform.position, Vector2.down, directionFall, groundLayer);
    }

    bool IsLanding()//if the player is jumping this function determines if the player can land animation or not
    {
        return Physics2D.Raycast(transform.position, Vector2.down, landingDistance, groundLayer);
    }
    public void CallFlup()
    {
        Flip();
    }
    void Flip()
    {
        // Flips only when input points against the current facing. It negates localScale.x,
        // mirrors the blink preview and re-arms wall sliding.
        if ((isFacingRight && horizontal < 0 || !isFacingRight && horizontal > 0))//Enquanto o player estiver pra direita e o player apertando pra direita nao acontece nada, mas se o player estiver pra direita e apertar pra esqueda ou ao contrario o player inverte
        {
            canWallJump = false;
            isFacingRight = !isFacingRight;

            flippedScaleX = transform.localScale.x * -1;
            transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);


            if (flippedScaleX.ToString().Contains("-"))
            {
                nextGM.transform.localScale = new Vector3(-shadowScale.x, shadowScale.y, shadowScale.z);
            }

            else
            {
                nextGM.transform.localScale = new Vector3(shadowScale.x, shadowScale.y, shadowScale.z);
            }
        }
    }
    bool IsWall()//Saber se o player ta na parede pegando o layerwall
    {
        return Physics2D.OverlapCircle(checkWall.position, radiusCheck, wallLayer);
    }
    /// <summary>
    /// Steps localScale.x by 0.1 toward the sign of flippedScaleX. It returns once it reaches plus
    /// or minus toFlip, and otherwise schedules itself again through Invoke.
    /// </summary>
    void RotatePlayer()
    {

        if (flippedScaleX < 0)
        {
            transform.localScale = new Vector2(transform.localScale.x - 0.1f, transform.localScale.y);
            if (transform.localScale.x <= -toFlip) return;
            Invoke("RotatePlayer", 0.001f);
        }
        else
        {
            transform.localScale = new Vector2(transform.localScale.x + 0.1f, transform.localScale.y);
            if (transform.localScale.x >= (toFlip)) return;
            Invoke("RotatePlayer", 0.001f);
        }

        transform.localScale = new Vector2(flippedScaleX, transform.localScale.y);

    }

    /// <summary>
    /// Blocks attacks for 0.5 s. Update re-enables them when timerCanAttack passes.
    /// </summary>
    public void TimerToAttack()
    {
        timerCanAttack = Time.time + 0.5f;
        abilityController.CanAttack = false;
    }

    /// <summary>
    /// The dash moves horizontally at scale * dashingPower with zero vertical speed, no gravity and
    /// no damage. Update and FixedUpdate skip while isDashing, so nothing overrides that velocity.
    /// canDash returns only after the extra cooldown.
    /// </summary>
    private IEnumerator Dash()
    {
        animator.SetBool("IsIdle", false);
        animator.SetBool("IsWalking", false);
        animator.SetTrigger("Dash");
        Sounds.PlaySound(Sounds.Sound.Dash);

        canDash = false;
        isDashing = true;
        abilityController.CanTakingDamage = false;
        rb.gravityScale = 0;
        rb.velocity = new Vector2(scale * dashingPower, 0f);
       
        tr.emitting = true;
        yield return new WaitForSeconds(dashingTime);
        tr.emitting = false;
        abilityController.CanTakingDamage = true;
        rb.gravityScale = gravityScaleRB;
        isDashing = false;
      
        yield return new WaitForSeconds(dashingCooldown);
        canDash = true;
    }
    /// <summary>
    /// The animation trigger is throttled to once per 0.7 s, but the lift applies on every call: 10
    /// upward for 0.35 s, then -5 with gravity 1.
    /// </summary>
    public IEnumerator DashUp(bool side = false)
    {
        if (Time.time > timerDashUp)
        {
            timerDashUp = Time.time + 0.7f;
            if (!side) animator.SetTrigger("DashUp");
            else animator.SetTrigger("DashSide");
        }
        rb.gravityScale = 0;
        rb.velocity = new Vector2(rb.velocity.x, 10);
        yield return new WaitForSeconds(0.35f);
        rb.velocity = new Vector2(rb.velocity.x, -5);
        rb.gravityScale = 1;
    }
    /// <summary>
    /// Falls at a fixed -10 for 0.35 s. dashingDown holds back FixedUpdate's extra gravity
    /// meanwhile.
    /// </summary>
    public IEnumerator DashDown()
    {
        dashingDown = true;
        animator.SetTrigger("DashDown");
        rb.gravityScale = 0;
        rb.velocity = new Vector2(rb.velocity.x, -10);
        yield return new WaitForSeconds(.35f);
        dashingDown = false;
        rb.gravityScale = 1;
        
    }

    float knockbackScale;
    [SerializeField] private float knockBackPowerKnight = 6000;
    /// <summary>
    /// Shared by all knockback coroutines, and each one writes its own value before use.
    /// </summary>
    [SerializeField] float knockBackPower = 3000;

    [SerializeField] private List<ParticleSystem> dustParticleWall;

    /// <summary>
    /// After the delay, pushes the player horizontally with impulse 20 in the sign of the target's
    /// localScale.x, with gravity off. After 0.2 s movement returns only if the player is not dead.
    /// </summary>
    public IEnumerator DashKnockBackKnight(Transform target, float delay)
    {
        yield return new WaitForSeconds(delay);
        abilityController.CanMove = false;
        rb.velocity = Vector2.zero;
        cl.sharedMaterial = noFriction;
        rb.gravityScale = 0;
        knockBackPower = 20;
        knockbacking = true;
        if (target.localScale.x.ToString().Contains("-"))
        {
            knockbackScale = -1;
        }
        else
        {
            knockbackScale = 1;
        }
        rb.AddForce(new Vector2(knockbackScale * knockBackPower, 0), ForceMode2D.Impulse);

        yield return new WaitForSeconds(0.2f);
        rb.gravityScale = 1;
        abilityController.CanMove = !abilityController.IsDead;
        knockbacking = false;
    }
    public IEnumerator DashKnockBack(Vector3 target, float delay)
    {
        yield return new WaitForSeconds(delay);
        abilityController.CanMove = false;
        knockBackPower = 10; 
        knockbacking = true;
        Debug.Log("knockaback");
        rb.velocity = Vector2.zero;
        // Pushes away from the target, along the vector from target to groundCheck, with impulse
        // 10.
        Vector2 force = (target - groundCheck.position).normalized;
        rb.AddForce(-force * knockBackPower, ForceMode2D.Impulse);
        yield return new WaitForSeconds(0.2f);
        abilityController.CanMove = true;
        knockbacking = false;

    }
    public IEnumerator KnockbackP(Transform target, float specialKnockPower)
    {
        animator.SetTrigger("Knockback");
        knockbacking = true;
        
        knockBackPower = specialKnockPower;
        Vector2 direction = (transform.position - target.position).normalized;
        // The direction is clamped to plus or minus 0.15 in x and at most 0.3 in y. Example: (0.8,
        // 0.6) with power 100 gives impulse (15, 30), then after 0.15 s a half counter-impulse of
        // (-7.5, -15).
        if (direction.x > 0.15f || direction.x < -0.15f)
        {
            if (direction.x.ToString().Contains("-")) direction = new Vector2(-0.15f, direction.y);
            else direction = new Vector2(0.15f, direction.y);
        }

        if (direction.y > 0.3f) direction = new Vector2(direction.x, 0.3f);
        Debug.Log("Direction: " + direction);
        rb.AddForce(direction * knockBackPower, ForceMode2D.Impulse);
        yield return new WaitForSeconds(0.15f);
        rb.AddForce(direction * -(knockBackPower/2), ForceMode2D.Impulse);
        animator.SetBool("IsIdle", true);
        yield return new WaitForSeconds(0.3f);
        knockbacking = false;

    }


    /// <summary>
    /// Brief 0.1 s lock with zero velocity and no friction.
    /// </summary>
    public IEnumerator KnockbackNew(Transform target)
    {
        abilityController.CanMove = false;
        knockBackPower = 10;
        cl.sharedMaterial = noFriction;
        rb.velocity = Vector2.zero;
        knockbacking = true;
        yield return new WaitForSeconds(0.1f);
        abilityController.CanMove = true;
        knockbacking = false;
    }

    /// <summary>
    /// Each call moves the distance one 0.1 step. It stops once the ray at the current distance is
    /// clear but 0.1 further hits. Example: a wall at 3.25 with power 5 shrinks to 3.2 and stops.
    /// </summary>
    void BlinkShow()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.right * scale, curBlinkingPower, dontTroghLayer);

        if (hit.collider)
        {
            curBlinkingPower -= 0.1f;
        }
        else
        {
            RaycastHit2D hit2 = Physics2D.Raycast(transform.position, Vector2.right * scale, curBlinkingPower + 0.1f, dontTroghLayer);
            if (!hit2.collider)
            {
                curBlinkingPower += 0.1f;
            }
            else
            {
                calledBlinkShow = false;
                CancelInvoke("BlinkShow");
            }
        }
        if (curBlinkingPower >= blinkingPower)
        {
            curBlinkingPower = blinkingPower;
        }

        if (curBlinkingPower <= 0)
        {
            curBlinkingPower = 0f;
        }
    }

    /// <summary>
    /// Parks the preview far off screen.
    /// </summary>
    public void ResetNextGM()
    {
        nextGM.transform.position = new Vector2(-999, -999);
    }
    private IEnumerator Blink()
    {
        animator.SetTrigger("Blink");
        Sounds.PlaySound(Sounds.Sound.Blink);
        nextGM.SetActive(false);
        nextGM.transform.position = transform.position;
        abilityController.CanTakingDamage = false;
        canBlink = false;
        isBlinking = true;
        float originalGravity = rb.gravityScale;
        rb.gravityScale = 0;
        // Teleports instantly by curBlinkingPower minus 0.5 along the facing. Gravity is restored
        // to the value captured here, not gravityScaleRB.
        transform.position = new Vector2(transform.position.x + (scale * curBlinkingPower - (scale * 0.5f)), transform.position.y);
        tr.emitting = true;
        yield return new WaitForSeconds(blinkingTime);
        tr.emitting = false;
        abilityController.CanTakingDamage = transform != null;
        rb.gravityScale = originalGravity;
        isBlinking = false;


        yield return new WaitForSeconds(blinkingCooldown);
        canBlink = true;
    }

    private IEnumerator Jump()
    {
        animator.SetBool("IsIdle", false);
        animator.SetBool("IsWalking", false);
        // AirJump plays once fewer than two jumps remain with double unlocked, or two or fewer
        // with triple unlocked.
        if ((abilityController.DoubleJumpItem.unlocked && jumpsCurrent < 2) || (abilityController.TripleJumpItem.unlocked && jumpsCurrent <= 2)) animator.SetTrigger("AirJump");
        else animator.SetTrigger("Jump");
        Sounds.PlaySound(Sounds.Sound.PlayerJump);

        // Vertical speed is set outright, not added, so an air jump gives full height even while
        // falling.
        rb.velocity = new Vector2(rb.velocity.x, jumpingPower);

        jumpsCurrent -= 1;
        yield return new WaitForSeconds(0.3f);
        startingJump = false;
        isJumping = true;
    }

    /// <summary>
    /// Gizmos match the runtime checks: green for the ground circle, blue for the gravity ray and
    /// wall circle, black for the blink ray and target, red for landing, and yellow for the 2.5
    /// slide-end ray.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(groundCheck.position, directionCheck);

        Gizmos.color = Color.blue;
        Gizmos.DrawRay(transform.position, (Vector2.down * directionFall));

        Gizmos.color = Color.black;
        Gizmos.DrawRay(transform.position, (Vector2.right * scale * curBlinkingPower));
        Gizmos.DrawWireSphere(new Vector2(transform.position.x + scale * curBlinkingPower, transform.position.y), 0.5f);

        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(checkWall.position, radiusCheck);

        Gizmos.color = Color.red;
        Gizmos.DrawRay(transform.position, Vector2.down * landingDistance);

        Gizmos.DrawWireSphere(groundCheck.position, 0.3f);
        Gizmos.color = Color.yellow;
        Gizmos.DrawRay(transform.position, Vector2.down * 2.5f);

    }



}
