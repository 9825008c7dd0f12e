using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows the loading screen while a scene loads asynchronously.
/// </summary>
public class Loader : MonoBehaviour {

    [SerializeField]
    private GameObject loadingScreen;

    public void LoadAsync(string sceneName) {
        loadingScreen.SetActive(true);
        SceneManager.LoadSceneAsync(sceneName);
    }
}
