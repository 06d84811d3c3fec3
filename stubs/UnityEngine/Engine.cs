// Stand-in for the Unity engine: the host's part. Frame runs one frame in Unity's order; the scenes in
// the build are names mapped to the code that creates their objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        // Seconds since the first frame; a scene load does not reset it.
        public static double Clock { get; private set; }

        // Float time steps add up to a hair under the whole: this much counts as arrived.
        const double Slack = 1e-6;
        static int frame;
        internal static string pendingScene;
        static readonly List<(GameObject obj, double at)> destroys = new List<(GameObject, double)>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double at;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = Time.fixedDeltaTime = deltaTime;
            Clock += deltaTime;
            frame++;
            Input.NextFrame();
            var behaviours = Objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started && Runs(b)))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in behaviours) Send(behaviour, "FixedUpdate");
            Contacts();
            foreach (var behaviour in behaviours) Send(behaviour, "Update");
            foreach (var routine in routines.ToList())
            {
                if (routine.owner.destroyed) routines.Remove(routine);
                else if (frame >= routine.frame && Clock + Slack >= routine.at && Runs(routine.owner) && !Step(routine))
                    routines.Remove(routine);
            }
            foreach (var behaviour in behaviours) Send(behaviour, "LateUpdate");
            foreach (var due in destroys.Where(d => Clock + Slack >= d.at).ToList())
            {
                destroys.Remove(due);
                Remove(due.obj);
            }
            if (pendingScene != null)
            {
                var scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
        }

        // Destroys every object of the scene, then runs the code that creates the named scene's objects.
        public static void Load(string scene)
        {
            foreach (var obj in Objects.ToList()) Remove(obj);
            destroys.Clear();
            routines.Clear();
            touching.Clear();
            Scenes[scene]();
        }

        static bool Runs(MonoBehaviour behaviour) =>
            !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeSelf;

        // Sends a message to a behaviour that defines it, private or not.
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            if (!Runs(behaviour)) return;
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Destroy(GameObject obj, float t) => destroys.Add((obj, Clock + t));

        static void Remove(GameObject obj)
        {
            obj.destroyed = true;
            foreach (var component in obj.components) component.destroyed = true;
            Objects.Remove(obj);
        }

        // Runs the routine to its first yield now, as Unity does.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Step(routine)) routines.Add(routine);
        }

        // A routine resumes in a later frame: the next one after null, the first one after that much
        // time for WaitForSeconds.
        static bool Step(Routine routine)
        {
            if (!routine.body.MoveNext()) return false;
            routine.frame = frame + 1;
            routine.at = routine.body.Current is WaitForSeconds wait ? Clock + wait.seconds : 0;
            return true;
        }

        // Circles touch when their centres are closer than their radii added, and at least one of them
        // has a simulated body; a body that is not simulated touches nothing. Only a new touch is told.
        static void Contacts()
        {
            var colliders = Objects.Where(o => o.activeSelf).SelectMany(o => o.components)
                .OfType<CircleCollider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++)
            {
                CircleCollider2D a = colliders[i], b = colliders[j];
                Rigidbody2D bodyA = a.GetComponent<Rigidbody2D>(), bodyB = b.GetComponent<Rigidbody2D>();
                if (bodyA?.simulated == false || bodyB?.simulated == false || bodyA == null && bodyB == null) continue;
                if ((a.transform.position - b.transform.position).magnitude < a.radius + b.radius) now.Add((a, b));
            }
            var begun = now.Where(pair => !touching.Contains(pair)).ToList();
            touching = now;
            foreach (var (a, b) in begun)
            {
                Enter(a, b);
                Enter(b, a);
            }
        }

        static void Enter(Collider2D self, Collider2D other)
        {
            if (self.isTrigger || other.isTrigger) SendToAll(self.gameObject, "OnTriggerEnter2D", other);
            else SendToAll(self.gameObject, "OnCollisionEnter2D", new Collision2D(other.gameObject));
        }

        // Sends a message to every behaviour of the object that defines it.
        internal static void SendToAll(GameObject obj, string message, params object[] args)
        {
            foreach (var behaviour in obj.components.OfType<MonoBehaviour>().ToList()) Send(behaviour, message, args);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // Set by the host: an axis is held until changed; a button or key pressed is down during the next
    // frame only.
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }

        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();

        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void Press(string buttonOrKey) => pressed.Add(buttonOrKey);

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<string>();
        }
    }
}
