/*
 * Drives enemy AI, enemy weapons, damage receivers, component proxies and the agent spawner
 * through EngineHost frame by frame, and checks the results that can be seen from outside: hit
 * points, states, flags and spawned objects. The builders make inactive box-collider objects, set
 * private fields through Fields, and only then activate them, so each component has its settings
 * from its first frame. Timing assertions depend on EngineHost.Frame, Frames and RunFor moving
 * Time.time forward.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EnemyTests : EngineTest {
	/// <summary>
	/// Returns the object still inactive, so callers can add and configure components before any of
	/// them runs.
	/// </summary>
	static GameObject Box(string name, int layer, Vector3 at) {
		var go = new GameObject(name);
		go.SetActive(false);
		go.layer = layer;
		go.transform.position = at;
		go.AddComponent<BoxCollider>();
		return go;
	}

	static FPSPlayer Player(float z) {
		var go = Box("Player", 20, new Vector3(0, 0, z));
		// The box collider is centred on the object, so a player at z spans z - 1.5 to z + 1.5.
		go.GetComponent<BoxCollider>().size = Vector3.one * 3;
		var player = go.AddComponent<FPSPlayer>();
		go.SetActive(true);
		return player;
	}

	/// <summary>
	/// Range 20, 30 bullets and a 0.1 s flash are fixed; only damage, fire rate and burst length
	/// change between tests.
	/// </summary>
	static BaseEnemyWeapon.Properties Props(float damage, float fireRate, int burstShots) {
		return new BaseEnemyWeapon.Properties { damage = damage, fireRate = fireRate, burstShots = burstShots, range = 20, maxBullets = 30, flashTime = 0.1f };
	}

	// An enemy (layer 13, with CharacterDamage) at z = 0 unless given, aiming at target.
	static EnemyWeapon Shooter(Transform target, BaseEnemyWeapon.Properties p, bool ai = false, GameObject arrow = null, float z = 0) {
		var go = Box("Enemy", 13, new Vector3(0, 0, z));
		go.AddComponent<Enemy>().target = target;
		var weapon = go.AddComponent<EnemyWeapon>();
		// Properties and arrow are set while the object is inactive, so the weapon reads them when
		// it is enabled.
		Fields.Set(weapon, "properties", p);
		Fields.Set(weapon, "arrow", arrow);
		go.AddComponent<CharacterDamage>();
		if(ai) go.AddComponent<EnemyStateMachine>();
		go.SetActive(true);
		return weapon;
	}

	/// <summary>
	/// Reads the state machine's private state; for a shooter built without ai, GetComponent
	/// returns null and the field lookup throws.
	/// </summary>
	static Enemy.State State(EnemyWeapon w) {
		return Fields.Get<Enemy.State>(w.GetComponent<EnemyStateMachine>(), "state");
	}

	[Fact]
	public void EnemyFollowsAttacksWithDifficultyDamageAndStopsWhenDead() {
		// Difficulty 2 is chosen before any enemy exists; the damage window checked after the
		// Attack state is measured under it.
		new GameObject("Difficulty").AddComponent<DynamicDifficultyManager>().DifficultySelected(2);
		// At z = 25 the player is beyond the weapon's range of 20, so the enemy has to follow
		// before it can attack.
		var player = Player(25);
		var weapon = Shooter(player.transform, Props(4, 0.2f, 3), true);
		var seen = new List<Enemy.State> { State(weapon) };
		// Records each distinct state in the order it appears, for at most 300 frames, and stops
		// once Attack is reached; repeated states are not added.
		for(int i = 0; i < 300 && seen[seen.Count - 1] != Enemy.State.Attack; i++) {
			EngineHost.Frame();
			if(State(weapon) != seen[seen.Count - 1]) seen.Add(State(weapon));
		}
		Assert.Equal(new[] { Enemy.State.Init, Enemy.State.Idle, Enemy.State.Follow, Enemy.State.Attack }, seen);
		// The first frame in Attack has dealt no damage yet.
		Assert.Equal(100f, player.hitPoints);
		EngineHost.Frames(2);
		Assert.InRange(100f - player.hitPoints, 6f, 12f);
		var hits = new List<float>();
		// For one second of game time, records the time of every frame in which hit points
		// changed; the loop's update step advances the frame.
		for(float last = player.hitPoints, end = Time.time + 1; Time.time < end; EngineHost.Frame())
			if(last != (last = player.hitPoints)) hits.Add(Time.time);
		// With a 0.2 s fire rate, one second allows about five hits; 4 to 6 absorbs frame
		// alignment, and consecutive hits must be more than 0.19 s apart.
		Assert.InRange(hits.Count, 4, 6);
		for(int i = 1; i < hits.Count; i++)
			Assert.True(hits[i] - hits[i - 1] > 0.19f, "hits " + (hits[i] - hits[i - 1]) + " s apart");

		// The flash is attached while the enemy is already attacking, so the check is that later
		// shots enable it.
		var flash = weapon.gameObject.AddComponent<Renderer>();
		flash.enabled = false;
		Fields.Set(weapon, "muzzleFlash", flash);
		for(int i = 0; i < 60 && !flash.enabled; i++)
			EngineHost.Frame();
		Assert.True(flash.enabled);
		// 100 damage kills the enemy; after one frame the state is Dead, and two more seconds
		// bring no damage, a disabled weapon and a hidden flash.
		weapon.GetComponent<CharacterDamage>().ApplyDamage(100, Vector3.zero, Vector3.zero);
		EngineHost.Frame();
		Assert.Equal(Enemy.State.Dead, State(weapon));
		float hp = player.hitPoints;
		EngineHost.RunFor(2);
		Assert.Equal(hp, player.hitPoints);
		Assert.False(weapon.enabled);
		Assert.False(flash.enabled);
	}

	[Fact]
	public void EnemyWithNoTargetInSightRoamsAfterIdleTimeAndComesBackToIdle() {
		// At z = 100 the player is far outside range 20, so the enemy never gets a target in
		// sight.
		var weapon = Shooter(Player(100).transform, Props(4, 0.2f, 3), true);
		// Idle must last more than 2.9 s and switch to Roam by 3.1 s.
		EngineHost.RunFor(2.9f);
		Assert.Equal(Enemy.State.Idle, State(weapon));
		EngineHost.RunFor(0.2f);
		Assert.Equal(Enemy.State.Roam, State(weapon));
		// Roaming must end within 300 frames and return to Idle, with the enemy moved away from
		// its start at the origin.
		for(int i = 0; i < 300 && State(weapon) == Enemy.State.Roam; i++)
			EngineHost.Frame();
		Assert.Equal(Enemy.State.Idle, State(weapon));
		Assert.True(weapon.transform.position != Vector3.zero);
	}

	[Fact]
	public void WeaponFiresABurstWithSoundAndFlash() {
		var player = Player(5);
		var weapon = Shooter(player.transform, Props(2, 0.5f, 2));
		var source = weapon.gameObject.AddComponent<AudioSource>();
		var flash = weapon.gameObject.AddComponent<Renderer>();
		// 4410 samples at 44100 Hz gives a 0.1 s clip, which is long enough to still be playing
		// two frames after the shot.
		Fields.Set(weapon, "audio", new BaseEnemyWeapon.FireAudio { source = source, enabled = true, fireClip = AudioClip.Create("shot", 4410, 1, 44100, false) });
		Fields.Set(weapon, "muzzleFlash", flash);
		EngineHost.Frames(2);
		// Each shot deals 2, so 2 to 4 damage covers one or both shots of the burst landing in two
		// frames.
		Assert.InRange(100f - player.hitPoints, 2f, 4f);
		Assert.True(source.isPlaying);
		Assert.True(flash.enabled);
		// The flash time is 0.1 s, so after another 0.2 s the flash is off.
		EngineHost.RunFor(0.2f);
		Assert.False(flash.enabled);
		float before = player.hitPoints;
		// The fire rate is 0.5 s, so 0.4 s more allows another 2 to 4 damage; the next two seconds
		// must bring none.
		EngineHost.RunFor(0.4f);
		Assert.InRange(before - player.hitPoints, 2f, 4f);
		before = player.hitPoints;
		EngineHost.RunFor(2);
		Assert.Equal(before, player.hitPoints);
	}

	[Fact]
	public void ShotsReachEachReceiverByLayer() {
		var targets = new GameObject[5];
		for(int i = 0; i < 5; i++)
			targets[i] = Box("T" + i, i == 1 ? 9 : i == 4 ? 13 : 19, new Vector3(5, 0, i * 10));
		targets[0].AddComponent<BreakableObject>();
		targets[1].AddComponent<AppleFall>();
		// Gravity starts off, so the later useGravity check shows that AppleFall turned it on when
		// hit.
		var apple = targets[1].AddComponent<Rigidbody>();
		apple.useGravity = false;
		Fields.Set(targets[2].AddComponent<MineExplosion>(), "explosion", new GameObject("MineBoom"));
		Fields.Set(targets[3].AddComponent<ExplosiveObject>(), "explosion", new GameObject("Boom"));
		var enemy = targets[4].AddComponent<Enemy>();
		targets[4].AddComponent<CharacterDamage>();
		foreach(var t in targets) {
			t.SetActive(true);
			// Each target gets its own shooter at the same z, five units away along x, dealing 100
			// damage in a single shot.
			Shooter(t.transform, Props(100, 1, 1), false, null, t.transform.position.z);
		}
		EngineHost.Frames(2);
		// A destroyed object compares as false through UnityEngine.Object's bool conversion.
		Assert.False(targets[0]);
		Assert.True(apple.useGravity);
		Assert.False(targets[2]);
		Assert.False(targets[3]);
		// Each explosion clone appears at the position of the object that was hit: the mine at z =
		// 20 and the explosive at z = 30.
		Assert.True(GameObject.Find("MineBoom(Clone)").transform.position == new Vector3(5, 0, 20));
		Assert.True(GameObject.Find("Boom(Clone)").transform.position == new Vector3(5, 0, 30));
		Assert.True(enemy.IsDead);
	}

	[Fact]
	public void PlayerLayerShotDamagesOnlyTheColliderItHits() {
		var far = Player(100);
		var lean = Box("Lean", 20, new Vector3(0, 0, 5));
		// The lean box is on layer 20 like players, and passes damage to the far player, who is
		// out of the weapon's range.
		Fields.Set(lean.AddComponent<LeanColliderDamage>(), "player", far);
		lean.SetActive(true);
		var weapon = Shooter(lean.transform, Props(5, 0.1f, 1));
		EngineHost.Frames(2);
		float hp = far.hitPoints;
		Assert.True(hp < 100);
		// With the lean box hidden, the enemy is aimed at a new near player and Fire is called
		// each frame until damage lands; the far player must stay unchanged.
		lean.SetActive(false);
		var near = Player(5);
		weapon.GetComponent<Enemy>().target = near.transform;
		for(int i = 0; i < 60 && near.hitPoints == 100; i++, EngineHost.Frame())
			weapon.Fire();
		Assert.True(near.hitPoints < 100);
		Assert.Equal(hp, far.hitPoints);
	}

	[Fact]
	public void ArrowFliesToThePlayerAndDamagesIt() {
		var arrow = new GameObject("Arrow");
		arrow.AddComponent<ArrowProjectile>();
		var player = Player(10);
		Shooter(player.transform, Props(5, 1, 1), false, arrow);
		// After three frames an arrow clone exists but has not yet hurt the player ten units away.
		EngineHost.Frames(3);
		Assert.NotNull(GameObject.Find("Arrow(Clone)"));
		Assert.Equal(100f, player.hitPoints);
		EngineHost.RunFor(1);
		// Within one second the arrow deals 5 to 10 damage and its clone is gone.
		Assert.InRange(100f - player.hitPoints, 5f, 10f);
		Assert.Null(GameObject.Find("Arrow(Clone)"));
	}

	[Fact]
	public void SniperProxyPastesItsSettingsAndTheWeaponFiresByThem() {
		var sniper = new GameObject("BlockNPC-Sniper (2)");
		sniper.SetActive(false);
		// The sniper's properties match the shooter's below, both with damage 1.
		Fields.Set(sniper.AddComponent<EnemyWeapon>(), "properties", Props(1, 0.1f, 5));
		var proxy = new EnemyWeaponProxy();
		proxy.CopyComponentValuesIntoProxy(sniper.GetComponent<EnemyWeapon>());
		var player = Player(5);
		var weapon = Shooter(player.transform, Props(1, 0.1f, 5));
		proxy.PasteProxyValuesIntoComponent(weapon);
		// After the paste, weapon.damage reads 10 even though both weapons were configured with
		// damage 1.
		Assert.Equal(10f, weapon.damage);
		var copy = new EnemyWeaponProxy();
		copy.CopyComponentValuesIntoProxy(weapon);
		// Copying the pasted weapon back gives a proxy equal to the one that was pasted.
		Assert.True(copy.Equals(proxy));

		var hits = new List<float>();
		// Fire is tried on every frame until 3.2 s, and each change in hit points is stored as the
		// damage amount; before 2.9 s at most one hit may land, and by 3.2 s exactly two, each 10
		// to 20.
		for(float hp = 100; Time.time < 3.2f; EngineHost.Frame()) {
			weapon.Fire();
			if(player.hitPoints != hp) hits.Add(hp - (hp = player.hitPoints));
			if(Time.time < 2.9f) Assert.True(hits.Count < 2);
		}
		Assert.Equal(2, hits.Count);
		Assert.All(hits, h => Assert.InRange(h, 10f, 20f));
	}

	[Fact]
	public void ProxiesCopyPasteAndCompare() {
		var a = new GameObject("A").AddComponent<Rigidbody>();
		a.mass = 2;
		a.drag = 0.5f;
		a.angularDrag = 0.1f;
		a.useGravity = false;
		a.isKinematic = true;
		var b = new GameObject("B").AddComponent<Rigidbody>();
		// Matches is false against a default body, true after the proxy copy, false after one
		// change to drag, and false against null.
		Assert.False(b.Matches(a));
		var proxy = new RigidbodyProxy();
		proxy.CopyComponentValuesIntoProxy(a);
		proxy.PasteProxyValuesIntoComponent(b);
		Assert.True(b.Matches(a));
		b.drag = 0.6f;
		Assert.False(b.Matches(a));
		Assert.False(a.Matches(null));
	}

	[Fact]
	public void SpawnerSpawnsUnderItselfPerIntervalAndSkipsADestroyedPoint() {
		// A fixed seed makes the random choices repeatable between runs.
		Random.InitState(3);
		var spawner = new GameObject("Spawner");
		spawner.SetActive(false);
		var points = new Transform[2];
		for(int i = 0; i < 2; i++) {
			points[i] = new GameObject("P" + i).transform;
			// The two points sit at x = -2 and x = 2 and are children of the spawner, so every
			// child count includes them.
			points[i].position = new Vector3(i * 4 - 2, 0, 0);
			points[i].SetParent(spawner.transform);
		}
		var s = spawner.AddComponent<AgentSpawner>();
		s.agentPrefab = new GameObject("Agent");
		s.spawnInterval = 0.5f;
		spawner.SetActive(true);
		EngineHost.RunFor(1.5f);
		Assert.Equal(3, spawner.transform.childCount);
		EngineHost.RunFor(1);
		Assert.Equal(4, spawner.transform.childCount);

		var old = new List<Transform>();
		foreach(Transform t in spawner.transform) old.Add(t);
		// After point 0 is destroyed, ten seconds of spawning must put each new agent at point 1's
		// position; children that existed earlier are exempt.
		Object.Destroy(points[0].gameObject);
		EngineHost.RunFor(10);
		Assert.InRange(spawner.transform.childCount, 5, 12);
		foreach(Transform agent in spawner.transform)
			Assert.True(old.Contains(agent) || agent.position == points[1].position);
	}
}
