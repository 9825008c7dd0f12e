/*
 * Drives the "save me" popup shown after the player dies or falls. Each time the popup is enabled,
 * a one-second real-time guard starts, and both buttons are ignored until it ends. SaveLife
 * revives and shields the player, and shows an ad unless ads are removed or an extra life was
 * bought. DontSave resumes time and kills the player, then reloads the level or returns to level
 * select depending on PowerUp state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SaveLifeScript : MonoBehaviour {

    private bool m_SafeGuard = false;

    private FPSPlayer player;
    private LaunchController launchController;

    [SerializeField]
    private UIManager UI;

    [SerializeField]
    private Text saveText;

    /// <summary>
    /// Set by FallingDown; it makes SaveLife move the player back to the start and is cleared once
    /// that has happened.
    /// </summary>
    public bool m_FellDown = false;

	[Range(0, 20)]
	public int invulnerabilityShieldDuration = 3;

    void Start() {
            UI = Locator.Get<UIManager>();
            launchController = Locator.Get<LaunchController>();
        
        if (launchController)
        {
            if (launchController.NoAds || launchController.IAPLife)
            {
                saveText.text = "Continue for free!";
            }
        }

		if(BalanceCentral.instance != null){
			// A BalanceCentral value overrides the inspector value; the 0 to 20 range applies only
			// in the inspector.
			invulnerabilityShieldDuration = BalanceCentral.instance.GetInvulnerabilityDuration();

		}
    }

    void OnEnable()
    {
        // The player is looked up again on every enable rather than cached from Start.
        player = Locator.Get<FPSPlayer>();
        m_SafeGuard = false;
        StartCoroutine(SafeGuard());
        if(launchController){
            if (launchController.NoAds || launchController.IAPLife)
            {
                saveText.text = "Continue for free!";
            }
        }
    }

    public void SaveLife()
    {

        if (m_SafeGuard)
        {
            if (!launchController)
            {
                launchController = Locator.Get<LaunchController>();
            }

            if(launchController && !launchController.IAPLife && !launchController.NoAds) {
                AnalyticsManager.Instance.IncrementDeathWatches();
                AnalyticsManager.Instance.SendOffDeathVideos();
            }

            if (m_FellDown)
            {
                player.ReturnToStart();
                m_FellDown = false;
            }
            player.ReenableCamera();
            // Heals by the gap to 100, so the player always ends at 100 hit points; for example,
            // -20 hit points heals 120.
            player.HealPlayer(100 - player.hitPoints);

			// A duration of 0 revives the player without a shield.
			if (invulnerabilityShieldDuration > 0) {
				player.setInvencibilityTimer(invulnerabilityShieldDuration);
			}

            if (launchController && !launchController.NoAds && !launchController.IAPLife)
            {
                AdCentral.ShowAd("Ad5Death");
                if (ABTest_AdCounter.instance != null)
                {
                    ABTest_AdCounter.instance.IncreaseAdCounter();
                    ABTest_AdCounter.instance.AdShownEvent(string.Empty, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, "Save me button");
                }

                if(ABTest_Level1Measurements.instance != null)
                {
                    ABTest_Level1Measurements.instance.Level1AdsCount("Save me button");
                }
            }
            // Counted on every save, including free ones where no ad is shown.
            UI.AdsCount++;
            gameObject.SetActive(false);
            // Restores normal time, since the popup is used while time is stopped.
            Time.timeScale = 1;
        }
        
    }

    public void DontSave()
    {
        if (m_SafeGuard)
        {
            Time.timeScale = 1;
            UI.SetInvulnerabilityPanelStatus(false);
            KillPlayer();
            gameObject.SetActive(false);
        }
    }

    void KillPlayer()
    {
        // DontRequireReceiver keeps this silent if nothing on the player handles "Die".
        player.SendMessage("Die", SendMessageOptions.DontRequireReceiver);
        PowerUp.NoPowerUp();
        if (PowerUp.GetNoPowerUp())
        {
            PowerUp.PlayerDied();
            SceneManagement.Load("LevelSelect");
        }
        else
        {
            PowerUp.Reset();
            SceneManagement.Load(SceneManagement.Index);
        }
    }

    IEnumerator SafeGuard()
    {
        float start = Time.realtimeSinceStartup;
        // realtimeSinceStartup keeps advancing while Time.timeScale is 0, so the guard still ends
        // while the game is stopped.
        while (Time.realtimeSinceStartup < start + 1)
            yield return null;
        m_SafeGuard = true;
    }

    public void FallingDown()
    {

        m_FellDown = true;
    }
}
