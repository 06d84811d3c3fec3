/*
 * Loads the scene named by sceneName whenever LoadScene is called, such as from a button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneButton : MonoBehaviour
{
    [Header("Scene Settings")]
    [SerializeField] private string sceneName = "Chapter 1";

    public void LoadScene()
    {
        SceneManager.LoadScene(sceneName);
    }
}
