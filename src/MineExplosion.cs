using UnityEngine;

/// <summary>
/// A mine that explodes at zero hit points: the explosion appears where it stood and it goes.
/// </summary>
public class MineExplosion : MonoBehaviour {
	[SerializeField] private float hitPoints = 10.0f;
	[SerializeField] private GameObject explosion;

	public void ApplyDamage(float damage) {
		if(hitPoints <= 0.0f)
			return;
		hitPoints -= damage;
		if(hitPoints > 0.0f)
			return;
		Instantiate(explosion, transform.position, transform.rotation);
		Destroy(gameObject);
	}
}
