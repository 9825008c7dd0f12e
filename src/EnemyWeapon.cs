/*
 * Controls an enemy's gun. Each frame Update calls Fire until the burst's shot count, burstShots
 * plus a random extra, is reached, and Fire spaces the shots by fireRate from the time of the last
 * shot. Each shot rolls damage, jitters the aim point around the target, and either spawns an
 * arrow or linecasts from the enemy's eye, sending damage by the hit object's layer. A successful
 * shot plays audio, counts toward the burst and arms the muzzle flash, which LateUpdate shows
 * until flashTime has passed.
 */
using UnityEngine;

public class EnemyWeapon : BaseEnemyWeapon {
	private void Start() {
		if(particleEmitter)
			particleEmitter.emit = false;
		bullets = maxBullets;
		// Puts the last shot two intervals in the past: with fireRate 0.5 at time 0, fireTimer is
		// 1.0, so Update clears shooting at once.
		fireCoolDown = -fireRate * 2.0f;
		if(DynamicDifficultyManager.Instance)
			currentDamage = damage * DynamicDifficultyManager.Instance.GetDifficulty();
		else
			currentDamage = damage;
	}
	
	private void Update() {
		fireTimer = Time.time - fireCoolDown;
		if(fireTimer >= fireRate) {
			shooting = false;
		}
	    
		if(!finishShooting && shotsFired < burstShots + randShotsAmt) {	       
			Fire();

			if(!randBurstState) {
		        // The extra shot count is rolled once per burst and held until the burst ends.
		        randShotsAmt = Random.Range(0, randomShots);
				randBurstState = true;
			}
		} else {
			// After a burst Update fires no more until a Fire call that shoots clears
			// finishShooting.
			finishShooting  = true;
			shotsFired      = 0;
			randBurstState  = false;
		}
	}

	private void LateUpdate() {
		if(!muzzleFlash)
			return;
		
		if(fireTimer > flashTime) {
			muzzleFlash.enabled = false;
		} else {
			if(mFlashState) {
				muzzleFlash.enabled  = true;
				mFlashState          = false;
			}
		}
	}

	public void Fire() {
		if(bullets == 0)
			return;

		if(reloading) {
			shooting = false;
			return;
		}

		if(shooting) {
			// Within the cooldown the shot is skipped; shooting drops to false once fireRate has
			// elapsed.
			shooting = Time.time - fireCoolDown < fireRate;
			return;
		}	

		FireOneShot();
		
		fireCoolDown  = Time.time;
		shooting      = true;
		finishShooting	= false;
	}

	private void FireOneShot() {
		// Damage falls between currentDamage and twice it, for example 10 to 20.
		damageResult = Random.Range(currentDamage, currentDamage + currentDamage);

		Vector3 target = enemy.target.position;
		target += new Vector3(inaccuracy.Get(), inaccuracy.Get(), inaccuracy.Get());

		if(arrow) {
			if(!FireArrow(target))
				return;
			
			PlayAudio();
			RemoveAmmo();
		} else {
			if(!RaycastShot(target))
				return;

			PlayAudio();
			RemoveAmmo();
		}
	}

	private void RemoveAmmo() {
		shotsFired  += 1;
		mFlashState  = true;
		enabled      = true;
	}

	private bool RaycastShot(Vector3 to) {
		RaycastHit rHit;
		Vector3 from = enemy.eyePointPosition;
		
		Debug.DrawLine(from, to, Color.blue);
		
		if(!Physics.Linecast(from, to, out rHit))
			return false;

		if(rHit.rigidbody) {
			Vector3 movement = to - from;
			// With a fixedDeltaTime of 0.02 this divides the shot vector by 2.
			rHit.rigidbody.AddForceAtPosition(movement / (Time.fixedDeltaTime * 100.0f), rHit.point);
		}

		EmmitParticles(rHit.point, rHit.normal, rHit.collider.gameObject.layer);

		switch(rHit.collider.gameObject.layer) {
			case 13:
				HandleEnemyDamage(rHit.collider);
				break;
			case 9:
				HandleAppleDamage(rHit.collider);
				break;
			case 19: // breakable
				HandleBreakableObject(rHit.collider);
				break;
			case 11:
			case 20: // player
				HandlePlayerDamage(rHit.collider);
				break;
		}

		return true;
	}

	private bool FireArrow(Vector3 to) {
		var arrowObject = Instantiate(arrow);
		if(!arrowObject)
			return false;

		ArrowProjectile ap = arrowObject.GetComponent<ArrowProjectile>();
		if(!ap)
			return false;

		// The arrow receives the rolled damage truncated to an int.
		ap.Fire(this, (int)damageResult, to);		

		return true;
	}

	private void HandleEnemyDamage(Collider o) {
		characterDamage = o.GetComponent<CharacterDamage>();	
		if(characterDamage) characterDamage.ApplyDamage(damageResult, Vector3.zero, position);
	}

	private void HandleAppleDamage(Collider o) {
		appleFall = o.GetComponent<AppleFall>();
		if(appleFall)
			appleFall.ApplyDamage(damageResult);
	}

	private void HandleBreakableObject(Collider o) {
		breakableObject = o.GetComponent<BreakableObject>();
		if(breakableObject) breakableObject.ApplyDamage(damageResult);

		explosiveObject = o.GetComponent<ExplosiveObject>();
		if(explosiveObject) explosiveObject.Damage(damageResult);

		mineExplosion = o.GetComponent<MineExplosion>();
		if(mineExplosion) mineExplosion.ApplyDamage(damageResult);
	}

	private void HandlePlayerDamage(Collider o) {
		// Components are looked up on the collider of this hit.
		player = o.GetComponent<FPSPlayer>();
		if(player)
			player.ApplyDamage((int)damageResult);

		leanColliderDamage = o.GetComponent<LeanColliderDamage>();

		if(leanColliderDamage)
			leanColliderDamage.ApplyDamage(damageResult);
	}

	private void PlayAudio() {
		if(!audio.source || !audio.enabled)
			return;
		audio.PlayFire();
	}

	private void EmmitParticles(Vector3 at, Vector3 normal, int layer) {
		// Hits that the switch sends to enemy or player damage (layers 13, 11, 20) get no impact
		// particles.
		if(!particleEmitter || layer == 11 || layer == 20 || layer == 13)
			return;
		particleEmitter.transform.position = at;		
		particleEmitter.transform.rotation = Quaternion.FromToRotation(Vector3.up, normal);
		particleEmitter.Emit();
	}
}
