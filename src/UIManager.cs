using UnityEngine;

/// <summary>
/// The level's UI: ad count, invulnerability panel, rate-us panel and the scene loader.
/// </summary>
public class UIManager : MonoBehaviour {

    public int AdsCount;

    public GameObject rateUsGameObject;

    [SerializeField]
    private GameObject invulnerabilityPanel;

    [SerializeField]
    private Loader loader;

    public Loader Loader {
        get { return loader; }
    }

    void Awake() {
        Locator.Add<UIManager>(this, true);
    }

    public void SetInvulnerabilityPanelStatus(bool status) {
        invulnerabilityPanel.SetActive(status);
    }

    public static void LoadScene(string name) {
        SceneManagement.Load(name);
    }
}
