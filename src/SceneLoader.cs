/*
 * Loads the scene with the given name, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public void Load(string str)
    {
        SceneManager.LoadScene(str);
    }
}
