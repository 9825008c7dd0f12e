using UnityEngine;
using Xunit;

public class EffectsTests : EngineTest
{
	[Fact]
	public void GoldPickupPaysOnceForThePlayerAndGoesWhenItsSoundHasPlayed()
	{
		PlayerPrefs.SetInt("Currency", 4);
		var pickup = new GameObject("Gold");
		pickup.SetActive(false);
		pickup.AddComponent<BoxCollider>().isTrigger = true;
		var source = pickup.AddComponent<AudioSource>();
		var renderer = pickup.AddComponent<Renderer>();
		var gold = pickup.AddComponent<_GoldPickup>();
		gold.GoldValue = 3;
		gold.GoldSound = AudioClip.Create("coin", 22050, 1, 44100, false);
		pickup.SetActive(true);
		var other = new GameObject("Crate");
		other.AddComponent<BoxCollider>().transform.position = new Vector3(0, 0, 5);
		var player = new GameObject("Player") { tag = "Player" };
		player.AddComponent<BoxCollider>().transform.position = new Vector3(5, 0, 0);

		other.transform.position = Vector3.zero;
		EngineHost.Frames(2);
		Assert.Equal(4, PlayerPrefs.GetInt("Currency"));
		Assert.True(renderer.enabled);

		player.transform.position = new Vector3(0.5f, 0, 0);
		EngineHost.Frames(2);
		Assert.Equal(7, PlayerPrefs.GetInt("Currency"));
		Assert.True(source.isPlaying);
		Assert.False(renderer.enabled);
		Assert.True(pickup);
		player.transform.position = new Vector3(5, 0, 0);
		EngineHost.Frame();
		player.transform.position = new Vector3(0.5f, 0, 0);
		EngineHost.Frame();
		Assert.Equal(7, PlayerPrefs.GetInt("Currency"));
		EngineHost.RunFor(0.5f);
		Assert.False(pickup);
		Assert.Equal(7, PlayerPrefs.GetInt("Currency"));
	}

	[Fact]
	public void ExplosionHidesItselfSecondsAfterItIsEnabled()
	{
		var explosion = new GameObject("Explosion");
		explosion.SetActive(false);
		Fields.Set(explosion.AddComponent<ExplosionDestroy>(), "secondsToDestroy", 2f);
		explosion.SetActive(true);
		EngineHost.RunFor(1.9f);
		Assert.True(explosion.activeSelf);
		EngineHost.RunFor(0.2f);
		Assert.False(explosion.activeSelf);
	}

	[Fact]
	public void RotateAndRotateLevelsSpinTheirObjects()
	{
		var spinner = new GameObject("Spinner").AddComponent<Rotate>();
		var level = new GameObject("Level").AddComponent<RotateLevels>();
		level.rotationSpeed = new Vector3(0, 90, 0);
		level.space = Space.World;
		level.transform.eulerAngles = new Vector3(30, 0, 0);
		EngineHost.Frames(60);
		Assert.Equal(100f, spinner.transform.eulerAngles.y, 2);
		Assert.Equal(90f, level.transform.eulerAngles.y, 2);
		Assert.Equal(30f, level.transform.eulerAngles.x, 2);
	}

	[Fact]
	public void ParticleSpawnerSpawnsEachParticleInTurnAndDestroysIt()
	{
		var prefab = new GameObject("Spark");
		prefab.SetActive(false);
		var first = new GameObject("First").transform;
		first.position = new Vector3(1, 2, 3);
		var second = new GameObject("Second").transform;
		second.position = new Vector3(-1, 0, 0);
		var spawner = new GameObject("Spawner");
		spawner.SetActive(false);
		var particles = spawner.AddComponent<_UIParticleSpawner>();
		particles.particleList = new[] { prefab, prefab };
		particles.particleSpawnTime = new[] { 0.5f, 1f };
		particles.particleDestroyTime = new[] { 1f, 1f };
		particles.customPositions = new[] { first, second };
		spawner.SetActive(true);

		EngineHost.RunFor(0.45f);
		Assert.Null(particles.particleInternalList[0]);
		EngineHost.RunFor(0.6f);
		Assert.Equal(first.position, particles.particleInternalList[0].transform.position);
		Assert.Equal(second.position, particles.particleInternalList[1].transform.position);
		EngineHost.RunFor(0.5f);
		Assert.True(particles.particleInternalList[0] == null);
		Assert.True(particles.particleInternalList[1]);
	}

	[Fact]
	public void ReporterGuiDrawsTheLogEveryGuiPass()
	{
		var overlay = new GameObject("Reporter");
		overlay.AddComponent<Reporter>();
		overlay.AddComponent<ReporterGUI>();
		Debug.Log("hello");
		EngineHost.Frame();
		Assert.Contains(EngineHost.GuiLabels, label => label.Contains("hello"));
	}
}
