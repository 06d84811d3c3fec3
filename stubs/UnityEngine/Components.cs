// Stand-in for the Unity engine: the components, attributes and logging the scripts call. No rendering,
// sound or animation: what would be played or drawn is printed to the console.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The screen is 1920 x 1080 pixels.
        const float ScreenWidth = 1920f, ScreenHeight = 1080f;

        public float orthographicSize { get; set; } = 5f;
        /// <summary>
        /// The ratio is fixed at 16:9 here, whereas Unity takes it from the camera's viewport.
        /// </summary>
        public float aspect => ScreenWidth / ScreenHeight;

        // The camera on the active object tagged MainCamera.
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // For an orthographic camera: the pixel's point on the view, z away from the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var centre = transform.position;
            return new Vector3(
                centre.x + (position.x / ScreenWidth * 2 - 1) * orthographicSize * aspect,
                centre.y + (position.y / ScreenHeight * 2 - 1) * orthographicSize,
                centre.z + position.z);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public float gravityScale { get; set; } = 1f;
        public bool freezeRotation { get; set; }
        /// <summary>
        /// The velocity is only stored: nothing in this stub moves a body by its velocity or by
        /// gravityScale, unlike Unity's physics.
        /// </summary>
        public Vector2 linearVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool simulated { get; set; } = true;

        /// <summary>
        /// The body moves at once here; in Unity the move takes place in the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position) => this.position = position;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }

        public Collision2D(GameObject gameObject) => this.gameObject = gameObject;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("Sound: " + clip?.name);
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) => Console.WriteLine("Animator trigger: " + name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireCube(Vector3 center, Vector3 size) =>
            Console.WriteLine($"Gizmo wire cube: centre {center}, size {size}, colour {color}");
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public enum KeyCode { F }
}
