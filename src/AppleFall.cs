using UnityEngine;

/// <summary>
/// An apple that falls (its rigidbody gets gravity) when shot to zero hit points.
/// </summary>
public class AppleFall : MonoBehaviour {
	[SerializeField] private float hitPoints = 10.0f;

	public void ApplyDamage(float damage) {
		if(hitPoints <= 0.0f)
			return;
		hitPoints -= damage;
		if(hitPoints <= 0.0f)
			GetComponent<Rigidbody>().useGravity = true;
	}
}
