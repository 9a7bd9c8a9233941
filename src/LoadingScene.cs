using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows the loading screen while the next scene loads.
/// </summary>
public class LoadingScene : MonoBehaviour
{
    public GameObject loadingScreen;

    public void LoadScene(string sceneName)
    {
        loadingScreen.SetActive(true);
        SceneManager.LoadScene(sceneName);
    }
}
