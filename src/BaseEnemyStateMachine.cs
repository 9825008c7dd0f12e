using UnityEngine;

/// <summary>
/// The enemy's state steps. Init goes to Idle; Idle and Roam follow a target within sight; Idle
/// roams after idleTime; Follow attacks within the weapon's range and gives up out of sight;
/// Attack fires the weapon until the target leaves the range. A dead enemy goes to Dead.
/// </summary>
public abstract class BaseEnemyStateMachine : MonoBehaviour {
	[SerializeField] private float idleTime = 3.0f;
	[SerializeField] private float roamRadius = 5.0f;

	protected Enemy enemy;
	protected EnemyWeapon weapon;
	protected Enemy.State state = Enemy.State.Init;
	protected bool enter = true;

	private float idleStart;
	private Vector3 roamPoint;

	// The weapon shoots only while attacking.
	protected void Awake() {
		enemy = GetComponent<Enemy>();
		weapon = GetComponentInChildren<EnemyWeapon>();
		SetWeapon(false);
	}

	private float TargetDistance() {
		return Vector3.Distance(transform.position, enemy.target.position);
	}

	private bool TargetInSight() {
		return enemy.target && TargetDistance() <= enemy.sightRange;
	}

	private bool TargetInRange() {
		return enemy.target && weapon && TargetDistance() <= weapon.range;
	}

	private bool ToDead() {
		if(enemy.IsDead)
			state = Enemy.State.Dead;
		return enemy.IsDead;
	}

	// Walks on the level ground toward the point, facing it.
	private void MoveTowards(Vector3 point) {
		point.y = transform.position.y;
		transform.LookAt(point);
		transform.position = Vector3.MoveTowards(transform.position, point, enemy.speed * Time.deltaTime);
	}

	private void SetWeapon(bool on) {
		if(weapon)
			weapon.enabled = on;
	}

	protected void Init_Enter() {
		state = Enemy.State.Idle;
	}

	protected void Idle_Enter() {
		idleStart = Time.time;
	}

	protected void Idle_Update() {
	}

	protected void Idle_Transition() {
		if(ToDead())
			return;
		if(TargetInSight())
			state = Enemy.State.Follow;
		else if(Time.time - idleStart >= idleTime)
			state = Enemy.State.Roam;
	}

	protected void Roam_Enter() {
		roamPoint = transform.position + new Vector3(Random.Range(-roamRadius, roamRadius), 0.0f, Random.Range(-roamRadius, roamRadius));
	}

	protected void Roam_Update() {
		MoveTowards(roamPoint);
	}

	protected void Roam_Transition() {
		if(ToDead())
			return;
		if(TargetInSight())
			state = Enemy.State.Follow;
		else if(Vector3.Distance(transform.position, new Vector3(roamPoint.x, transform.position.y, roamPoint.z)) < 0.1f)
			state = Enemy.State.Idle;
	}

	protected void Roam_Exit() {
	}

	protected void Follow_Enter() {
	}

	protected void Follow_Update() {
		if(enemy.target)
			MoveTowards(enemy.target.position);
	}

	protected void Follow_Transition() {
		if(ToDead())
			return;
		if(TargetInRange())
			state = Enemy.State.Attack;
		else if(!TargetInSight())
			state = Enemy.State.Idle;
	}

	protected void Follow_Exit() {
	}

	protected void Attack_Enter() {
		SetWeapon(true);
	}

	// The weapon's Update fires its burst; Fire() here starts the next one once the cool-down
	// has passed.
	protected void Attack_Update() {
		if(!enemy.target)
			return;
		Vector3 look = enemy.target.position;
		look.y = transform.position.y;
		transform.LookAt(look);
		weapon.Fire();
	}

	protected void Attack_Transition() {
		if(ToDead())
			return;
		if(!TargetInRange())
			state = Enemy.State.Follow;
	}

	protected void Attack_Exit() {
		SetWeapon(false);
	}

	protected void Dead_Enter() {
		SetWeapon(false);
	}

	protected void Dead_Update() {
	}

	protected void Dead_Exit() {
	}
}
