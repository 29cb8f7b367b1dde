/*
 * Drives a ground enemy that, once the player is within attackDistance, turns to face them, growls
 * for cooldownCharging seconds, then slides horizontally at dashingPower for dashingTime and
 * damages the player at most once per dash. Update decides when to flip, when to start a dash and
 * when to test for a hit. The Dash coroutine owns the timed phases and hands control back through
 * the shared flags canDash, isDashing and canHit. Beyond 50 units from the player the animator is
 * switched off and Update stops there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DashEnemy : MonoBehaviour
{
    private Animator animator;
    private Rigidbody2D rb;
    private bool canDash = false;
    private bool isDashing = false;
    [SerializeField]
    private float dashingTime;
    [SerializeField]
    private float dashingPower;
    [SerializeField]
    private float dashingCooldown;
    [SerializeField]
    private float flipCooldown;
    [SerializeField]
    private float radiusHit;
    [SerializeField]
    private float cooldownCharging;
    [SerializeField]
    private float attackDistance;
    [SerializeField]
    private int damage;
    [SerializeField]
    private LayerMask playerLayer;
    int scale;
    bool canFlip;
    float timerFlip;
    float startScale;
    private Transform playerTransform;
    [Header("Attention")]
    [SerializeField]
    private GameObject Attention;
    bool detected;
    bool canHit = false;
    private void Start()
    {
        try
        {
            // Errors here are swallowed, so an unassigned Attention object does not stop the rest
            // of Start.
            Attention.SetActive(false);
        }
        catch { }
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        startScale = Mathf.Abs(transform.localScale.x);
        playerTransform = PlayerMovement.Instance.transform;
        animator.SetBool("IsIdle", true);
        canDash = true;
        canFlip = true;
    }
    private IEnumerator AttentionAnim()
    {
        Attention.GetComponent<SpriteRenderer>().size = new Vector2(Attention.GetComponent<SpriteRenderer>().size.x, 0);
        Attention.SetActive(true);
        // Grows the sprite height through 0, 3, 6, 9, 12 and 15, one short wait per step, then
        // keeps it visible for 0.3 seconds before hiding it.
        for (int i = 0; i < 18; i += 3)
        {
            Attention.GetComponent<SpriteRenderer>().size = new Vector2(Attention.GetComponent<SpriteRenderer>().size.x,i);
            yield return new WaitForSeconds(.001f);
        }
        yield return new WaitForSeconds(.3f);
        Attention.SetActive(false);
    }
    private void Update()
    {
        try
        {
            // The detected flag makes the alert play once per approach; it clears only when the
            // player is at or beyond attackDistance again.
            if (!detected && Vector2.Distance(PlayerMovement.Instance.transform.position, transform.position) <= attackDistance)
            {
                detected = true;
                StartCoroutine(AttentionAnim());
            }
            else if (detected && Vector2.Distance(PlayerMovement.Instance.transform.position, transform.position) >= attackDistance)
            {
                detected = false;
            }
        }
        catch { }
        try
        {
            if (Vector2.Distance(PlayerMovement.Instance.transform.position, transform.position) >= 50)
            {
                animator.enabled = false;
                try
                {
                    animator.SetBool("IsIdle", true);
                }
                catch { }
                return;
            }
            else
            {
                animator.enabled = true;
            }
        }
        catch { }
        // The facing sign is read from the text form of the x scale, so -2 gives -1 and 2 gives 1;
        // Dash multiplies its speed by this value.
        if (transform.localScale.x.ToString().Contains("-"))
        {
            scale = -1;
        }
        else
        {
            scale = 1;
        }
        // Flip sets canFlip back to true, and timerFlip starts at 0, so until the first dash the
        // enemy faces the player every frame; after a dash, turning waits until flipCooldown has
        // passed.
        if (Time.time > timerFlip && canFlip && !isDashing)
        {
            canFlip = false;
            Flip();
        }
        if (canDash && Vector2.Distance(transform.position,playerTransform.position) <= attackDistance)
        {
            Flip();
            canDash = false;
            StartCoroutine(Dash());
        }
        // canHit is set at dash start and cleared on the first overlap, so one dash deals damage
        // once even if the circle stays on the player.
        if(isDashing && canHit && Physics2D.OverlapCircle(transform.position, radiusHit, playerLayer))
        {
            canHit = false;
            PlayerMovement.Instance.GetComponent<HealtController>().TakeDamageNoKnockback(damage);
            Sounds.PlaySound(Sounds.Sound.SpiderDashHit);
        }
    }
    void Flip()
    {
        if(transform.position.x >= playerTransform.position.x)
        {
            transform.localScale = new Vector2(-startScale, transform.localScale.y);
        }
        else
        {
            transform.localScale = new Vector2(startScale, transform.localScale.y);
        }
        canFlip = true;
    }
    IEnumerator Dash()
    {
        animator.SetTrigger("Growl");
        Sounds.PlaySound(Sounds.Sound.SpiderDashGrowl,transform,true,10);
        yield return new WaitForSeconds(cooldownCharging);
        Sounds.StopSound(Sounds.Sound.SpiderDashGrowl);
        animator.SetBool("IsIdle", false);
        animator.SetBool("Walking", false);
        animator.SetBool("Dash", true);
        Sounds.PlaySound(Sounds.Sound.SpiderDashAttack);
        isDashing = true;
        canHit = true;
        rb.gravityScale = 0;
        rb.velocity = new Vector2(scale * dashingPower, 0);
        yield return new WaitForSeconds(dashingTime);
        rb.velocity = Vector2.zero;
        rb.gravityScale = 1;
        isDashing = false;
        canHit = false;
        animator.SetBool("Dash", false);
        animator.SetBool("IsIdle", true);
        timerFlip = Time.time + flipCooldown;
        yield return new WaitForSeconds(dashingCooldown);
        canDash = true;
    }
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, attackDistance);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, radiusHit);
    }
}
