using UnityEngine;

/// <summary>
/// Holds the selected difficulty (0 easy, 1 medium, 2 hard) across scenes and the enemy damage
/// multiplier for each.
/// </summary>
public class DynamicDifficultyManager : MonoBehaviour {
	public static DynamicDifficultyManager Instance;

	[SerializeField] private float[] damageMultipliers = { 0.5f, 1.0f, 1.5f };
	private int difficulty = 1;

	public int Difficulty { get { return difficulty; } }

	private void Awake() {
		if(Instance && Instance != this) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		Locator.Add<DynamicDifficultyManager>(this, true);
	}

	public void DifficultySelected(int selected) {
		difficulty = selected;
	}

	public float GetDifficulty() {
		return damageMultipliers[difficulty];
	}
}
