// Stand-in for the Unity engine: the UI components and the scene loading the scripts call.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; }
    }

    public class Slider : Behaviour
    {
        float current;

        public float maxValue { get; set; } = 1f;
        // Kept within 0..maxValue.
        public float value { get => current; set => current = Mathf.Clamp(value, 0, maxValue); }
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Done at the end of the frame; a name not in Engine.Scenes loads nothing.
        public static void LoadScene(string sceneName)
        {
            if (Engine.Scenes.ContainsKey(sceneName)) Engine.pendingScene = sceneName;
            else Debug.LogError($"Scene '{sceneName}' is not in the build");
        }
    }
}
