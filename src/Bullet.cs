/*
 * Moves a projectile in a straight line along the direction given to Initialize, and destroys it
 * on touching an Enemy- or Wall-tagged trigger or after lifeTime seconds.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [SerializeField] private float speed = 15f;
    [SerializeField] private float lifeTime = 3f;
    
    private Vector2 direction;
    
    private void Start()
    {
        Destroy(gameObject, lifeTime);
    }
    
    public void Initialize(Vector2 dir)
    {
        direction = dir.normalized;
    }
    
    private void Update()
    {
        transform.Translate(direction * speed * Time.deltaTime);
    }
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Enemy") || other.CompareTag("Wall"))
        {
            Destroy(gameObject);
        }
    }
}
