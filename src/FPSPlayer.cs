using UnityEngine;

/// <summary>
/// The player's health. At zero hit points the game pauses and the continue panel opens.
/// </summary>
public class FPSPlayer : MonoBehaviour {

    public float hitPoints = 100;

    [SerializeField]
    private Camera playerCamera;

    [SerializeField]
    private GameObject saveLifePanel;

    private Vector3 startPosition;

    // Damage is ignored while this runs down (scaled time).
    private float invulnerabilityTimer;

    void Awake() {
        Locator.Add<FPSPlayer>(this, true);
    }

    void Start() {
        startPosition = transform.position;
    }

    void Update() {
        if (invulnerabilityTimer > 0) {
            invulnerabilityTimer -= Time.deltaTime;
            if (invulnerabilityTimer <= 0)
                Locator.Get<UIManager>().SetInvulnerabilityPanelStatus(false);
        }
    }

    public void ApplyDamage(float damage) {
        if (invulnerabilityTimer > 0)
            return;
        hitPoints -= damage;
        if (hitPoints <= 0) {
            hitPoints = 0;
            saveLifePanel.SetActive(true);
            Time.timeScale = 0;
            playerCamera.enabled = false;
        }
    }

    public void HealPlayer(float amount) {
        hitPoints += amount;
    }

    public void setInvencibilityTimer(float seconds) {
        invulnerabilityTimer = seconds;
        Locator.Get<UIManager>().SetInvulnerabilityPanelStatus(true);
    }

    public void ReturnToStart() {
        transform.position = startPosition;
    }

    public void ReenableCamera() {
        playerCamera.enabled = true;
    }

    // Reached by SendMessage when the player gives up: the player leaves the level.
    public void Die() {
        hitPoints = 0;
        gameObject.SetActive(false);
    }
}
