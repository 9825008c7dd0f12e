using UnityEngine;

/// <summary>
/// An enemy's hit points; at zero the enemy dies.
/// </summary>
public class CharacterDamage : MonoBehaviour {
	[SerializeField] private float hitPoints = 100.0f;
	private Enemy enemy;

	private void Awake() {
		enemy = GetComponent<Enemy>();
		if(!enemy && transform.parent)
			enemy = transform.parent.GetComponent<Enemy>();
	}

	public void ApplyDamage(float damage, Vector3 attackDir, Vector3 attackerPos) {
		if(hitPoints <= 0.0f)
			return;
		hitPoints -= damage;
		if(hitPoints <= 0.0f)
			enemy.Die();
	}
}
