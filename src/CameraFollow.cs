/*
 * Eases an orthographic camera toward a target each LateUpdate, after physics and movement have
 * run. The target is assigned or found by the Player tag. An optional clamp keeps the visible area
 * inside a world rectangle, which is drawn as a gizmo when the object is selected. Start caches
 * the view's half extents once, so later changes to size or aspect do not reach the clamp.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [Header("Target")]
    [SerializeField] private Transform target;
    [SerializeField] private bool findTargetByTag = true;
    
    [Header("Smoothing")]
    [SerializeField] private float smoothSpeed = 5f;
    
    [Header("Bounds (Ограничения)")]
    [SerializeField] private bool enableBounds = true;
    [SerializeField] private float minX = -10f;
    [SerializeField] private float maxX = 10f;
    [SerializeField] private float minY = -10f;
    [SerializeField] private float maxY = 10f;
    
    [Header("Offset")]
    [SerializeField] private Vector3 cameraOffset = new Vector3(0, 0, -10f);
    
    private Camera cam;
    private float halfHeight;
    private float halfWidth;
    
    private void Start()
    {
        cam = GetComponent<Camera>();
        
        if (findTargetByTag && target == null)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player != null)
            {
                target = player.transform;
            }
            else
            {
                Debug.LogError("CameraFollow: Player not found! Assign target manually or add tag 'Player'");
            }
        }
        
        if (cam != null)
        {
            halfHeight = cam.orthographicSize;
            // The half-width comes from the aspect ratio: orthographicSize 5 at 16:9 gives 5 *
            // 1.778 ≈ 8.89.
            halfWidth = halfHeight * cam.aspect;
        }
    }
    
    private void LateUpdate()
    {
        if (target == null) return;
        
        // Only x and y follow the target. The z value comes from cameraOffset, so that field's x
        // and y are not used.
        Vector3 desiredPosition = new Vector3(target.position.x, target.position.y, cameraOffset.z);
        
        // Each frame the camera closes the fraction smoothSpeed * deltaTime of the remaining gap,
        // for example 5 * 0.02 = 10% at 50 fps. It therefore trails a moving target.
        Vector3 smoothedPosition = Vector3.Lerp(transform.position, desiredPosition, smoothSpeed * Time.deltaTime);
        
        if (enableBounds)
        {
            // The view's center is clamped by the half extents so that its edges stay in bounds:
            // with -10..10 and halfWidth 8.89, x stays within about -1.11..1.11.
            float clampedX = Mathf.Clamp(smoothedPosition.x, 
                minX + halfWidth, maxX - halfWidth);
            
            float clampedY = Mathf.Clamp(smoothedPosition.y, 
                minY + halfHeight, maxY - halfHeight);
                
            smoothedPosition = new Vector3(clampedX, clampedY, cameraOffset.z);
        }
        
        transform.position = smoothedPosition;
    }
    
    private void OnDrawGizmosSelected()
    {
        if (!enableBounds) return;
        
        Gizmos.color = Color.green;
        
        Vector3 boundsCenter = new Vector3((minX + maxX) / 2, (minY + maxY) / 2, 0);
        Vector3 boundsSize = new Vector3(maxX - minX, maxY - minY, 0);
        
        Gizmos.DrawWireCube(boundsCenter, boundsSize);
    }
}
