using UnityEngine;

/// <summary>
/// An enemy: its states, its target (the player unless set), where it looks from, its sight
/// range and speed, and whether it has died.
/// </summary>
public class Enemy : MonoBehaviour {
	public enum State { Init, Idle, Roam, Follow, Attack, Dead }

	public Transform target;
	public float sightRange = 30.0f;
	public float speed = 3.0f;
	[SerializeField] private Transform eyePoint;

	public bool IsDead { get; private set; }

	public Vector3 eyePointPosition {
		get { return eyePoint ? eyePoint.position : transform.position; }
	}

	private void Start() {
		if(!target) {
			FPSPlayer player = Locator.Get<FPSPlayer>();
			if(player)
				target = player.transform;
		}
	}

	public void Die() {
		IsDead = true;
	}
}
