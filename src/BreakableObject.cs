using UnityEngine;

/// <summary>
/// Breaks at zero hit points: its broken version appears where it stood and it goes.
/// </summary>
public class BreakableObject : MonoBehaviour {
	[SerializeField] private float hitPoints = 50.0f;
	[SerializeField] private GameObject brokenObject;

	public void ApplyDamage(float damage) {
		if(hitPoints <= 0.0f)
			return;
		hitPoints -= damage;
		if(hitPoints > 0.0f)
			return;
		if(brokenObject)
			Instantiate(brokenObject, transform.position, transform.rotation);
		Destroy(gameObject);
	}
}
