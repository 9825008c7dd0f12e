using UnityEngine;

/// <summary>
/// A collider of the player's body that passes the damage it takes on to the player.
/// </summary>
public class LeanColliderDamage : MonoBehaviour {
	[SerializeField] private FPSPlayer player;

	public void ApplyDamage(float damage) {
		player.ApplyDamage(damage);
	}
}
