/*
 * Holds the fields shared by enemy weapons: serialized tunables, audio, the arrow prefab, the
 * muzzle flash and the particle emitter, plus counters and cached hit components for subclasses to
 * use. Awake links the weapon to its Enemy, and switching the weapon off hides the flash.
 */
using UnityEngine;

/// <summary>
/// The state and settings EnemyWeapon fires with. The tunables live in properties, which
/// EnemyWeaponProxy reads and writes by name; the short names read them from there.
/// </summary>
public abstract class BaseEnemyWeapon : MonoBehaviour {
	[System.Serializable]
	public struct Properties {
		public float damage;
		public float fireRate;
		public int burstShots;
		public int randomShots;
		public float range;
		public FloatRange inaccuracy;
		public int maxBullets;
		public float flashTime;
	}

	/// <summary>
	/// PlayFire does not read enabled; it plays fireClip on source whenever it is called.
	/// </summary>
	[System.Serializable]
	public struct FireAudio {
		public AudioSource source;
		public AudioClip fireClip;
		public bool enabled;

		public void PlayFire() {
			source.PlayOneShot(fireClip);
		}
	}

	/// <summary>
	/// Being private, the tunables reach subclasses only through the read-only getters below.
	/// </summary>
	[SerializeField] private Properties properties;
	[SerializeField] protected FireAudio audio;
	[SerializeField] protected GameObject arrow;
	[SerializeField] protected Renderer muzzleFlash;
	[SerializeField] protected ParticleEmitter particleEmitter;

	public float damage { get { return properties.damage; } }
	public float fireRate { get { return properties.fireRate; } }
	public int burstShots { get { return properties.burstShots; } }
	public int randomShots { get { return properties.randomShots; } }
	public float range { get { return properties.range; } }
	/// <summary>
	/// The getter returns a copy of the struct, so changing min or max on the result leaves the
	/// stored range unchanged.
	/// </summary>
	public FloatRange inaccuracy { get { return properties.inaccuracy; } }
	public int maxBullets { get { return properties.maxBullets; } }
	public float flashTime { get { return properties.flashTime; } }

	/// <summary>
	/// ArrowProjectile.Fire starts its flight from this point.
	/// </summary>
	public Vector3 position { get { return transform.position; } }

	protected Enemy enemy;
	protected int bullets;
	protected bool reloading;
	protected bool shooting;
	protected bool finishShooting;
	protected float fireCoolDown;
	protected float fireTimer;
	protected float currentDamage;
	protected float damageResult;
	protected int shotsFired;
	protected int randShotsAmt;
	protected bool randBurstState;
	protected bool mFlashState;

	protected FPSPlayer player;
	protected CharacterDamage characterDamage;
	protected AppleFall appleFall;
	protected BreakableObject breakableObject;
	protected ExplosiveObject explosiveObject;
	protected MineExplosion mineExplosion;
	protected LeanColliderDamage leanColliderDamage;

	/// <summary>
	/// Looks for Enemy on this object first, then on the direct parent only. With neither, enemy
	/// stays null.
	/// </summary>
	protected void Awake() {
		enemy = GetComponent<Enemy>();
		if(!enemy && transform.parent)
			enemy = transform.parent.GetComponent<Enemy>();
	}

	// LateUpdate turns the flash off, and a switched-off weapon has none, so it hides the flash.
	protected void OnDisable() {
		if(muzzleFlash)
			muzzleFlash.enabled = false;
	}
}
