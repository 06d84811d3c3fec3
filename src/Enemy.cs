/*
 * Drives a chaser that moves and turns toward the Player-tagged object on each physics step. On
 * contact it damages that object through HotlinePlayer or HotlinePlayerAdvance, with a short
 * cooldown between hits. Touching a Bullet-tagged object kills it, and death is one-way. The
 * isDead flag halts movement and damage, the collider and physics are switched off, the sprite
 * swaps, and the object is destroyed after destroyDelay. The player is looked up only once, in
 * Start.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour
{
    [Header("Movement")]
    [SerializeField] private float speed = 2f;
    
    [Header("Damage")]
    [SerializeField] private int damageToPlayer = 20;
    
    [Header("Rotation")]
    [SerializeField] private float rotationOffset = 270f;
    
    [Header("Sprites")]
    [SerializeField] private Sprite aliveSprite;
    [SerializeField] private Sprite deadSprite;
    
    [Header("Death")]
    [SerializeField] private float destroyDelay = 2f;
    
    private Transform player;
    private SpriteRenderer spriteRenderer;
    private Rigidbody2D rb;
    private Collider2D enemyCollider;
    private bool isDead = false;
    private bool canDamage = true;
    
    private void Start()
    {
        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
        if (playerObj != null)
        {
            player = playerObj.transform;
        }
        else
        {
            Debug.LogError("Player not found! Add tag 'Player' to player object");
        }
        
        spriteRenderer = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        enemyCollider = GetComponent<Collider2D>();
        
        if (spriteRenderer == null)
        {
            // Adding a renderer when none exists gives the aliveSprite assignment below something
            // to write to.
            spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
        }
        
        spriteRenderer.sprite = aliveSprite;
        
        if (rb != null)
        {
            // Zero gravity and frozen rotation stop the body from falling or spinning on its own,
            // since position and facing are set directly each step.
            rb.gravityScale = 0f;
            rb.freezeRotation = true;
        }
        
        Debug.Log("Enemy spawned at: " + transform.position);
    }
    
    private void FixedUpdate()
    {
        if (!isDead && player != null)
        {
            MoveTowardsPlayer();
            RotateTowardsPlayer();
        }
    }
    
    private void MoveTowardsPlayer()
    {
        Vector2 direction = (player.position - transform.position).normalized;
        // Each step moves speed * fixedDeltaTime units: 2 * 0.02 = 0.04 at the default 50 Hz
        // physics rate.
        Vector2 newPosition = rb.position + direction * speed * Time.fixedDeltaTime;
        rb.MovePosition(newPosition);
    }
    
    private void RotateTowardsPlayer()
    {
        Vector2 direction = (player.position - transform.position).normalized;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, angle + rotationOffset);
    }
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (isDead) return;
        
        // Trigger contacts damage only HotlinePlayer; the collision handler below also damages
        // HotlinePlayerAdvance.
        if (other.CompareTag("Player") && canDamage)
        {
            HotlinePlayer playerScript = other.GetComponent<HotlinePlayer>();
            if (playerScript != null)
            {
                playerScript.TakeDamage(damageToPlayer);
                // The cooldown clears canDamage for 0.1 s, so further contact events in that
                // window deal no damage.
                StartCoroutine(DamageCooldown());
            }
        }
        else if (other.CompareTag("Bullet"))
        {
            Die();
        }
    }
    
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (isDead) return;
        
        if (collision.gameObject.CompareTag("Player") && canDamage)
        {
            HotlinePlayer playerScript = collision.gameObject.GetComponent<HotlinePlayer>();
            HotlinePlayerAdvance playerAdvance = collision.gameObject.GetComponent<HotlinePlayerAdvance>();
            
            if (playerScript != null)
            {
                playerScript.TakeDamage(damageToPlayer);
                StartCoroutine(DamageCooldown());
            }
            
            if (playerAdvance != null)
            {
                playerAdvance.TakeDamage(damageToPlayer);
                StartCoroutine(DamageCooldown());
            }
        }
        else if (collision.gameObject.CompareTag("Bullet"))
        {
            Die();
        }
    }
    
    private IEnumerator DamageCooldown()
    {
        canDamage = false;
        yield return new WaitForSeconds(0.1f);
        canDamage = true;
    }
    
    private void Die()
    {
        // This guard makes the death sequence run once, even if a trigger and a collision both
        // report a bullet.
        if (isDead) return;
        
        isDead = true;
        Debug.Log("Enemy died!");
        
        if (spriteRenderer != null && deadSprite != null)
        {
            spriteRenderer.sprite = deadSprite;
        }
        
        if (enemyCollider != null)
        {
            enemyCollider.enabled = false;
        }
        
        canDamage = false;
        
        if (rb != null)
        {
            rb.linearVelocity = Vector2.zero;
            rb.isKinematic = true;
            // Turning simulation off removes the body from physics, so the corpse neither moves
            // nor blocks anything during destroyDelay.
            rb.simulated = false;
        }
        
        StartCoroutine(DestroyAfterDelay());
    }
    
    private IEnumerator DestroyAfterDelay()
    {
        yield return new WaitForSeconds(destroyDelay);
        Destroy(gameObject);
    }
}
