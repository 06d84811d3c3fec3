/*
 * Serves as the base for the player tests: Load resets input, captures console output in a new
 * writer and rebuilds Chapter 1. Run and Press then step 0.02 s frames, and Count searches the
 * captured output. Engine and Input state is static, which is why test parallelization is
 * disabled.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a freshly loaded "Chapter 1", as the start builds it, and reads what the scripts
// and the engine stand-in print.
public abstract class Scene
{
    StringWriter log;

    protected void Load(bool advance = false)
    {
        Chapter1.Advance = advance;
        Engine.Scenes["Chapter 1"] = Chapter1.Build;
        // Axes hold until changed, so values from an earlier test would otherwise carry over.
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        Input.mousePosition = new Vector3(960, 540, 0);
        Console.SetOut(log = new StringWriter());
        Engine.Load("Chapter 1");
    }

    protected static void Run(float seconds)
    {
        // Seconds become 0.02 s frames: 1.1 gives 55 frames and 0.02 gives one.
        for (int i = 0; i < Math.Round(seconds * 50); i++) Engine.Frame(0.02f);
    }

    protected static void Press(string buttonOrKey)
    {
        Input.Press(buttonOrKey);
        Engine.Frame(0.02f);
    }

    /// <summary>
    /// The number of pieces minus one is the number of occurrences: a text printed twice splits the
    /// log into three pieces.
    /// </summary>
    protected int Count(string text) => log.ToString().Split(text).Length - 1;

    protected static GameObject Find(string name) => Engine.Objects.Find(o => o.name == name);
    protected static GameObject[] All(string name) => Engine.Objects.Where(o => o.name == name).ToArray();
    protected static MonoBehaviour Player => Find("Player").GetComponent<MonoBehaviour>();
    protected static float Slider(string name) => Find(name).GetComponent<Slider>().value;
    protected static float Health => Slider("Health Slider");
    protected static Vector3 At(string name) => Find(name).transform.position;

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, got {actual}");
}
