/*
 * Moves the object down each frame, at a speed optionally randomized once at start, and destroys
 * it on reaching a set height or when a Player-tagged collider enters its trigger.
 */
using UnityEngine;

public class FallingObject : MonoBehaviour
{
    [Header("Movement")]
    [SerializeField] private float fallSpeed = 1f;
    [SerializeField] private bool destroyOnBottom = true;
    [SerializeField] private float bottomY = -10f;

    [Header("Optional")]
    [SerializeField] private bool randomizeSpeed;
    [SerializeField] private float minSpeed = 0.5f;
    [SerializeField] private float maxSpeed = 2f;

    private void Start()
    {
        if (randomizeSpeed)
        {
            fallSpeed = Random.Range(minSpeed, maxSpeed);
        }
    }

    private void Update()
    {
        // Translate defaults to local space, so a rotated object falls along its own down axis,
        // and deltaTime makes fallSpeed units per second.
        transform.Translate(Vector3.down * fallSpeed * Time.deltaTime);

        if (destroyOnBottom && transform.position.y <= bottomY)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            Destroy(gameObject);
        }
    }
}
