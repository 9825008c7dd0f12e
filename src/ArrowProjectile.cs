using UnityEngine;

/// <summary>
/// An arrow fired by an enemy weapon: flies from the weapon toward the target at speed, checking
/// each frame's step with a linecast, and damages the first thing it hits by layer as a shot
/// does. It is gone after the hit or after lifeTime.
/// </summary>
public class ArrowProjectile : MonoBehaviour {
	[SerializeField] private float speed = 30.0f;
	[SerializeField] private float lifeTime = 5.0f;

	private Vector3 origin;
	private Vector3 direction;
	private int damage;
	private bool flying;

	public void Fire(BaseEnemyWeapon weapon, int damage, Vector3 target) {
		this.damage = damage;
		origin = weapon.position;
		direction = (target - origin).normalized;
		transform.position = origin;
		transform.LookAt(target);
		flying = true;
		Destroy(gameObject, lifeTime);
	}

	private void Update() {
		if(!flying)
			return;

		Vector3 from = transform.position;
		Vector3 to = from + direction * speed * Time.deltaTime;
		RaycastHit hit;
		if(!Physics.Linecast(from, to, out hit)) {
			transform.position = to;
			return;
		}

		transform.position = hit.point;
		flying = false;
		Damage(hit.collider);
		Destroy(gameObject);
	}

	private void Damage(Collider o) {
		switch(o.gameObject.layer) {
			case 13:
				CharacterDamage characterDamage = o.GetComponent<CharacterDamage>();
				if(characterDamage) characterDamage.ApplyDamage(damage, direction, origin);
				break;
			case 9:
				AppleFall appleFall = o.GetComponent<AppleFall>();
				if(appleFall) appleFall.ApplyDamage(damage);
				break;
			case 19:
				BreakableObject breakableObject = o.GetComponent<BreakableObject>();
				if(breakableObject) breakableObject.ApplyDamage(damage);
				ExplosiveObject explosiveObject = o.GetComponent<ExplosiveObject>();
				if(explosiveObject) explosiveObject.Damage(damage);
				MineExplosion mineExplosion = o.GetComponent<MineExplosion>();
				if(mineExplosion) mineExplosion.ApplyDamage(damage);
				break;
			case 11:
			case 20:
				FPSPlayer player = o.GetComponent<FPSPlayer>();
				if(player) player.ApplyDamage(damage);
				LeanColliderDamage leanColliderDamage = o.GetComponent<LeanColliderDamage>();
				if(leanColliderDamage) leanColliderDamage.ApplyDamage(damage);
				break;
		}
	}
}
