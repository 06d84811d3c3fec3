/*
 * Runs a top-down player each frame: axis input moves it, the mouse sets its facing, and Fire1
 * fires a random shotgun spread of Bullet prefabs. Three pieces of state gate firing. canShoot is
 * cleared on each shot until shootDelay passes, isReloading blocks fire for reloadDuration, and
 * emptying the magazine starts a reload. TakeDamage is called from outside; it updates the
 * optional slider and loads the Chapter 1 scene once health reaches zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HotlinePlayer : MonoBehaviour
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
    [SerializeField] private Text reloadTextUI;
    
    [Header("Health")]
    [SerializeField] private int maxHealth = 100;
    [SerializeField] private Slider healthSlider;

    private bool canShoot = true;
    private int currentHealth;
    private int currentAmmo;
    private bool isReloading = false;

    [Header("Aiming Offset")]
    [SerializeField] private float rotationOffset;
    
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
        
        // The reload label stays hidden until Reload shows it; both places expect reloadTextUI to
        // be assigned.
        reloadTextUI.gameObject.SetActive(false);
        
        if (healthSlider != null)
        {
            healthSlider.maxValue = maxHealth;
            healthSlider.value = currentHealth;
        }
    }
    
    private void Update()
    {
        HandleMovement();
        HandleAiming();
        HandleShooting();
    }

    private void HandleMovement()
    {
        float horizontal = Input.GetAxisRaw("Horizontal");
        float vertical = Input.GetAxisRaw("Vertical");

        // Normalizing keeps diagonal speed equal to straight speed: input (1,1) becomes about
        // (0.707, 0.707).
        Vector3 moveDir = new Vector3(horizontal, vertical, 0).normalized;
        transform.position += moveDir * moveSpeed * Time.deltaTime;
    }
    
    private void HandleAiming()
    {
        // The difference vector includes a z gap to the camera, but Atan2 below uses only the
        // ratio of y to x, so the angle is unaffected.
        Vector2 lookDir = (mainCam.ScreenToWorldPoint(Input.mousePosition) - transform.position).normalized;
        // The raw angle is kept apart from rotationOffset, so Shoot fires toward the mouse however
        // the sprite is drawn.
        trueAimAngle = Mathf.Atan2(lookDir.y, lookDir.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0f, 0f, trueAimAngle + rotationOffset);
    }
    
    private void HandleShooting()
    {
        // GetButtonDown is true only on the frame of the press, so holding Fire1 does not fire
        // repeatedly.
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
    
    private void Shoot()
    {
        canShoot = false;
        currentAmmo--;
        
        animator.SetTrigger("Shoot");
        audioSource.PlayOneShot(shootSound);
        
        Vector2 shootDir = new Vector2(
            Mathf.Cos(trueAimAngle * Mathf.Deg2Rad),
            Mathf.Sin(trueAimAngle * Mathf.Deg2Rad)
        );

        // The integer Random.Range excludes its upper bound, hence the +1: the defaults 5 and 8
        // give 5 to 8 pellets.
        int bulletCount = Random.Range(minBullets, maxBullets + 1);

        for (int i = 0; i < bulletCount; i++)
        {
            // Each pellet gets its own offset within ±bulletSpreadAngle (±25° by default), rotated
            // about z from the aim direction.
            float angleOffset = Random.Range(-bulletSpreadAngle, bulletSpreadAngle);
            Vector2 bulletDir = Quaternion.Euler(0, 0, angleOffset) * shootDir;
            
            GameObject bullet = Instantiate(bulletPrefab, shootPoint.position, Quaternion.identity);
            bullet.GetComponent<Bullet>().Initialize(bulletDir);
        }

        StartCoroutine(ShootCooldown());

        // Firing the last round starts the reload at once, so input stays blocked for
        // reloadDuration after that shot.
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
        currentHealth -= damage;

        if (healthSlider != null)
            healthSlider.value = currentHealth;

        if (currentHealth <= 0)
        {
            Debug.Log("Player died");
            // Health is not clamped and can go below zero before the scene named Chapter 1 loads.
            SceneManager.LoadScene("Chapter 1");
        }
    }
}
