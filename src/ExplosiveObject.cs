using UnityEngine;

/// <summary>
/// Explodes at zero hit points: the explosion appears where it stood and it goes.
/// </summary>
public class ExplosiveObject : MonoBehaviour {
	[SerializeField] private float hitPoints = 30.0f;
	[SerializeField] private GameObject explosion;

	public void Damage(float damage) {
		if(hitPoints <= 0.0f)
			return;
		hitPoints -= damage;
		if(hitPoints > 0.0f)
			return;
		Instantiate(explosion, transform.position, transform.rotation);
		Destroy(gameObject);
	}
}
