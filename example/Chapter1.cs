/*
 * Creates the objects of one scene in code: a camera, an inactive bullet template, the player with
 * its UI objects, two enemies, a wall, two falling objects and a restart button. Body and Collider
 * place each physical object and give it a circle collider, and Body also adds a 2D body. Set
 * fills the scripts' non-public fields by name through reflection. Build reads Advance to pick the
 * player script and to decide whether the spell fields are wired, so Advance must be set before
 * Build runs.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene "Chapter 1", built in code as the editor's scene would be. Serialized fields are set by
/// name, as the inspector sets them. Art and sounds are blank placeholders.
/// </summary>
public static class Chapter1
{
    // The player is a HotlinePlayerAdvance instead of a HotlinePlayer.
    public static bool Advance;

    public static void Build()
    {
        // The MainCamera tag is what lets Camera.main find this camera.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFollow>();

        var bullet = Body("Bullet", "Bullet", Vector3.zero, 0.1f, true);
        bullet.AddComponent<Bullet>();
        // While inactive it gets no messages and no contacts; it only serves as the bullet
        // template the player script is given.
        bullet.SetActive(false);

        var player = Body("Player", "Player", Vector3.zero, 0.5f, false);
        player.AddComponent<AudioSource>();
        player.AddComponent<Animator>();
        MonoBehaviour script = Advance ? player.AddComponent<HotlinePlayerAdvance>() : player.AddComponent<HotlinePlayer>();
        Set(script, "shootPoint", player.transform);
        Set(script, "bulletPrefab", bullet);
        Set(script, "shootSound", new AudioClip { name = "shoot" });
        Set(script, "reloadSound", new AudioClip { name = "reload" });
        // Each UI piece is its own object, which the console status and the tests find later by
        // these exact names.
        Set(script, "reloadTextUI", Ui<Text>("Reload Text"));
        Set(script, "healthSlider", Ui<Slider>("Health Slider"));
        if (Advance)
        {
            Set(script, "spellSound", new AudioClip { name = "spell" });
            Set(script, "manaSlider", Ui<Slider>("Mana Slider"));
            Set(script, "spellIconImage", Ui<Image>("Spell Icon"));
            Set(script, "spellSprites", new[] { Art("heal"), Art("exort"), Art("orbs") });
            Set(script, "hintPanel", new GameObject("Hint Panel"));
            Set(script, "hintText", Ui<Text>("Hint Text"));
            Set(script, "exortObject", Prefab("Exort"));
            Set(script, "orbObject", Prefab("Orb"));
        }

        foreach (var position in new[] { new Vector3(6, 0, 0), new Vector3(-6, 3, 0) })
        {
            // Both enemies share the name Enemy, which is how the status line and the tests find
            // them.
            var enemy = Body("Enemy", "Enemy", position, 0.5f, false).AddComponent<Enemy>();
            Set(enemy, "aliveSprite", Art("enemy alive"));
            Set(enemy, "deadSprite", Art("enemy dead"));
        }

        // The wall has no 2D body, so it is only reported touching objects that have one.
        Collider(new GameObject("Wall") { tag = "Wall" }, new Vector3(0, -4, 0), 2f, false);

        foreach (var position in new[] { new Vector3(0, 4, 0), new Vector3(8, 5, 0) })
        {
            var falling = new GameObject("Falling Object");
            // These are triggers without a body: they touch the player, enemies and bullets, but
            // never the wall, which also lacks a body.
            Collider(falling, position, 0.5f, true);
            falling.AddComponent<FallingObject>();
        }

        new GameObject("Restart").AddComponent<LoadSceneButton>();
    }

    // Sets a serialized field by its name in the script.
    public static void Set(Component script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    static GameObject Body(string name, string tag, Vector3 position, float radius, bool trigger)
    {
        var obj = new GameObject(name) { tag = tag };
        obj.AddComponent<Rigidbody2D>();
        Collider(obj, position, radius, trigger);
        return obj;
    }

    static void Collider(GameObject obj, Vector3 position, float radius, bool trigger)
    {
        obj.transform.position = position;
        var collider = obj.AddComponent<CircleCollider2D>();
        collider.radius = radius;
        collider.isTrigger = trigger;
    }

    static T Ui<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    static Sprite Art(string name) => new Sprite { name = name };

    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        prefab.SetActive(false);
        return prefab;
    }
}
