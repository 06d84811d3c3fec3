/*
 * Extends the move, aim and shotgun logic with a mana-driven spell cycle. When canCastSpell and
 * enough mana allow, pressing spellKey casts the next entry in spellOrder and advances a wrapping
 * index. Mana starts full and gains manaRegenRate each second from a coroutine started in Start.
 * UpdateUI copies health and mana into their sliders every frame. The first spell key press hides
 * the start hint, whether or not the cast succeeds. Spells restore full health, spawn an
 * exortObject copy for three seconds, or circle three orbs around the player for orbLifeTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HotlinePlayerAdvance : MonoBehaviour
{
    [Header("Movement")]
    [SerializeField] private float moveSpeed = 8f;
    [SerializeField] private float shootDelay = 1.2f;
    [SerializeField] private int maxAmmo = 6;
    [SerializeField] private int minBullets = 5;
    [SerializeField] private int maxBullets = 8;
    [SerializeField] private float bulletSpreadAngle = 25f;
    [SerializeField] private float reloadDuration = 3f;

    [Header("Shooting")]
    [SerializeField] private Transform shootPoint;
    [SerializeField] private GameObject bulletPrefab;

    [Header("Audio & UI")]
    [SerializeField] private AudioClip shootSound;
    [SerializeField] private AudioClip reloadSound;
    [SerializeField] private AudioClip spellSound;
    [SerializeField] private Text reloadTextUI;
    
    [Header("Health")]
    [SerializeField] private int maxHealth = 100;

    private bool canShoot = true;
    private int currentHealth;
    private int currentAmmo;
    private bool isReloading = false;

    [Header("Aiming Offset")]
    [SerializeField] private float rotationOffset;
    
    [Header("Mana System")]
    [SerializeField] private float maxMana = 100f;
    [SerializeField] private float manaRegenRate = 5f;
    [SerializeField] private float manaCost = 50f;
    private float currentMana;
    private bool canCastSpell = true;
    
    [Header("Mana UI")]
    [SerializeField] private Slider healthSlider;
    [SerializeField] private Slider manaSlider;
    [SerializeField] private Image spellIconImage;
    /// <summary>
    /// These sprites are indexed by position in spellOrder, not by SpellType, so sprite i pairs
    /// with the i-th spell in the cast order.
    /// </summary>
    [SerializeField] private Sprite[] spellSprites;
    
    [Header("Spell Settings")]
    [SerializeField] private GameObject exortObject;
    [SerializeField] private GameObject orbObject;
    [SerializeField] private float orbRadius = 1.5f;
    [SerializeField] private float orbRotationSpeed = 90f;
    [SerializeField] private float orbLifeTime = 6f;
    
    [Header("Spell Order")]
    [SerializeField] private List<SpellType> spellOrder = new List<SpellType>();
    
    [Header("Hint System")]
    [SerializeField] private GameObject hintPanel;
    [SerializeField] private Text hintText;
    [SerializeField] private string hintMessage = "Нажми F, чтобы использовать заклинание!";
    [SerializeField] private KeyCode spellKey = KeyCode.F;
    private bool hintHidden = false;
    private bool firstSpellUsed = false;
    
    public enum SpellType
    {
        Heal,
        SummonExort,
        SummonOrbs
    }
    
    /// <summary>
    /// This is the position in spellOrder of the next spell to cast; CastCurrentSpell wraps it to 0
    /// both before and after each cast.
    /// </summary>
    private int currentSpellIndex = 0;
    private Camera mainCam;
    private AudioSource audioSource;
    private Animator animator;
    private float trueAimAngle;

    private void Start()
    {
        mainCam = Camera.main;
        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();

        currentHealth = maxHealth;
        currentAmmo = maxAmmo;
        currentMana = maxMana;
        
        if (healthSlider != null)
        {
            healthSlider.maxValue = maxHealth;
            healthSlider.value = currentHealth;
        }
        
        if (manaSlider != null)
        {
            manaSlider.maxValue = maxMana;
            manaSlider.value = currentMana;
        }
        
        if (spellIconImage != null)
        {
            spellIconImage.gameObject.SetActive(false);
        }
        
        // reloadTextUI is used here and in Reload without a null check, so it must be assigned.
        reloadTextUI.gameObject.SetActive(false);
        
        // hintHidden is always false when Start runs, so the hint appears whenever a panel is
        // assigned.
        if (hintPanel != null && !hintHidden)
        {
            hintPanel.SetActive(true);
            if (hintText != null)
                hintText.text = hintMessage;
        }
        
        if (spellOrder.Count == 0)
        {
            spellOrder.Add(SpellType.Heal);
            spellOrder.Add(SpellType.SummonExort);
            spellOrder.Add(SpellType.SummonOrbs);
        }
        
        // RegenMana loops for as long as this behaviour runs; Unity stops the coroutine when the
        // object is destroyed or deactivated.
        StartCoroutine(RegenMana());
    }
    
    private void Update()
    {
        HandleMovement();
        HandleAiming();
        HandleShooting();
        HandleSpell();
        // UpdateUI runs last, so the sliders show health and mana after this frame's casts.
        UpdateUI();
    }

    private void HandleMovement()
    {
        float horizontal = Input.GetAxisRaw("Horizontal");
        float vertical = Input.GetAxisRaw("Vertical");

        Vector3 moveDir = new Vector3(horizontal, vertical, 0).normalized;
        transform.position += moveDir * moveSpeed * Time.deltaTime;
    }
    
    private void HandleAiming()
    {
        Vector2 lookDir = (mainCam.ScreenToWorldPoint(Input.mousePosition) - transform.position).normalized;
        trueAimAngle = Mathf.Atan2(lookDir.y, lookDir.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0f, 0f, trueAimAngle + rotationOffset);
    }
    
    private void HandleShooting()
    {
        if (Input.GetButtonDown("Fire1") && canShoot && !isReloading)
        {
            if (currentAmmo > 0)
            {
                Shoot();
            }
            else
            {
                StartCoroutine(Reload());
            }
        }
    }
    
    private void HandleSpell()
    {
        if (Input.GetKeyDown(spellKey))
        {
            // The hint hides on the first key press, even when mana or the cooldown then blocks
            // the cast.
            if (!firstSpellUsed)
            {
                HideHint();
                firstSpellUsed = true;
            }
            
            // Mana must cover the full cost. With cost 50 and a maximum of 100, two casts in a row
            // drain it and the third waits about 10 s of regen.
            if (canCastSpell && currentMana >= manaCost)
            {
                CastCurrentSpell();
            }
        }
    }
    
    private void CastCurrentSpell()
    {
        // Wrapping here covers an index that is already out of range when the cast begins.
        if (currentSpellIndex >= spellOrder.Count)
        {
            currentSpellIndex = 0;
        }
        
        SpellType currentSpell = spellOrder[currentSpellIndex];
        
        // Mana is spent before the switch, so a cast whose prefab is unassigned still costs mana.
        currentMana -= manaCost;
        
        if (audioSource != null && spellSound != null)
        {
            audioSource.PlayOneShot(spellSound);
        }
        
        switch (currentSpell)
        {
            case SpellType.Heal:
                currentHealth = maxHealth;
                if (healthSlider != null)
                    healthSlider.value = currentHealth;
                Debug.Log("Spell: Full Heal!");
                break;
                
            case SpellType.SummonExort:
                if (exortObject != null)
                {
                    GameObject exort = Instantiate(exortObject, transform.position, Quaternion.identity);
                    // Each exort copy is destroyed after a fixed 3 seconds, regardless of
                    // orbLifeTime.
                    Destroy(exort, 3f);
                }
                Debug.Log("Spell: Summon Exort!");
                break;
                
            case SpellType.SummonOrbs:
                // Each cast starts its own coroutine, which owns a separate ring of orbs.
                StartCoroutine(SpawnOrbs());
                Debug.Log("Spell: Summon Orbs!");
                break;
        }
        
        // The icon shows the spell just cast, looked up by its index in spellOrder. It stays
        // hidden until the first successful cast and is skipped when there are fewer sprites than
        // that index.
        if (spellIconImage != null && spellSprites != null && currentSpellIndex < spellSprites.Length)
        {
            if (!spellIconImage.gameObject.activeSelf)
                spellIconImage.gameObject.SetActive(true);
            spellIconImage.sprite = spellSprites[currentSpellIndex];
        }
        
        currentSpellIndex++;
        
        if (currentSpellIndex >= spellOrder.Count)
        {
            currentSpellIndex = 0;
        }
        
        // SpellCooldown blocks another cast for 0.5 s, in addition to the mana check.
        StartCoroutine(SpellCooldown());
    }
    
    private IEnumerator SpellCooldown()
    {
        canCastSpell = false;
        yield return new WaitForSeconds(0.5f);
        canCastSpell = true;
    }
    
    private IEnumerator SpawnOrbs()
    {
        List<GameObject> orbs = new List<GameObject>();
        
        for (int i = 0; i < 3; i++)
        {
            // Three orbs sit 120° apart: at radius 1.5 they start at (1.5, 0), about (-0.75, 1.3)
            // and about (-0.75, -1.3) from the player.
            float angle = 120f * i;
            
            Vector3 offset = Quaternion.Euler(0, 0, angle) * Vector3.right * orbRadius;
            Vector3 orbPosition = transform.position + offset;
            
            GameObject orb = Instantiate(orbObject, orbPosition, Quaternion.identity);
            orbs.Add(orb);
        }
        
        float elapsedTime = 0;
        while (elapsedTime < orbLifeTime)
        {
            elapsedTime += Time.deltaTime;
            
            for (int i = 0; i < orbs.Count; i++)
            {
                // Orbs destroyed elsewhere are skipped but keep their slot, so the spacing of the
                // others does not change.
                if (orbs[i] != null)
                {
                    // Each orb keeps its fixed 120° slot plus elapsed time times orbRotationSpeed,
                    // and the ring is re-centred on the player each frame. At 90°/s the ring makes
                    // one full turn every 4 s.
                    float angle = 120f * i + elapsedTime * orbRotationSpeed;
                    Vector3 offset = Quaternion.Euler(0, 0, angle) * Vector3.right * orbRadius;
                    orbs[i].transform.position = transform.position + offset;
                }
            }
            
            yield return null;
        }
        
        // Once orbLifeTime has passed, whichever orbs remain are destroyed.
        foreach (GameObject orb in orbs)
        {
            if (orb != null)
                Destroy(orb);
        }
    }
    
    private void HideHint()
    {
        if (hintPanel != null && !hintHidden)
        {
            // Setting hintHidden makes hiding the hint one-way.
            hintHidden = true;
            hintPanel.SetActive(false);
        }
    }
    
    private IEnumerator RegenMana()
    {
        while (true)
        {
            // Regen comes in steps of +manaRegenRate once per second (5 by default), capped at
            // maxMana, rather than continuously.
            yield return new WaitForSeconds(1f);
            if (currentMana < maxMana)
            {
                currentMana += manaRegenRate;
                if (currentMana > maxMana) 
                    currentMana = maxMana;
            }
        }
    }
    
    private void UpdateUI()
    {
        // The comparison skips writing unchanged values. This is also how health lost in
        // TakeDamage reaches the slider, since TakeDamage does not update it.
        if (healthSlider != null && healthSlider.value != currentHealth)
            healthSlider.value = currentHealth;
            
        if (manaSlider != null && manaSlider.value != currentMana)
            manaSlider.value = currentMana;
    }
    
    private void Shoot()
    {
        canShoot = false;
        currentAmmo--;
        
        animator.SetTrigger("Shoot");
        // Shoot, ShootCooldown and Reload behave like the firing in HotlinePlayer, with the same
        // random pellet count and spread.
        audioSource.PlayOneShot(shootSound);
        
        Vector2 shootDir = new Vector2(
            Mathf.Cos(trueAimAngle * Mathf.Deg2Rad),
            Mathf.Sin(trueAimAngle * Mathf.Deg2Rad)
        );

        int bulletCount = Random.Range(minBullets, maxBullets + 1);

        for (int i = 0; i < bulletCount; i++)
        {
            float angleOffset = Random.Range(-bulletSpreadAngle, bulletSpreadAngle);
            Vector2 bulletDir = Quaternion.Euler(0, 0, angleOffset) * shootDir;
            
            GameObject bullet = Instantiate(bulletPrefab, shootPoint.position, Quaternion.identity);
            bullet.GetComponent<Bullet>().Initialize(bulletDir);
        }

        StartCoroutine(ShootCooldown());

        if (currentAmmo == 0)
        {
            StartCoroutine(Reload());
        }
    }
    
    private IEnumerator ShootCooldown()
    {
        yield return new WaitForSeconds(shootDelay);
        canShoot = true;
    }
    
    private IEnumerator Reload()
    {
        isReloading = true;
        reloadTextUI.gameObject.SetActive(true);
        audioSource.PlayOneShot(reloadSound);
        
        yield return new WaitForSeconds(reloadDuration);
        
        currentAmmo = maxAmmo;
        isReloading = false;
        
        reloadTextUI.gameObject.SetActive(false);
    }

    public void TakeDamage(int damage)
    {
        // Health can drop below zero; the Heal spell resets it to maxHealth from any value.
        currentHealth -= damage;

        if (currentHealth <= 0)
        {
            Debug.Log("Player died");
            // Reaching zero or below loads the scene named Chapter 1.
            SceneManager.LoadScene("Chapter 1");
        }
    }
}
