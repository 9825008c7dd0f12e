/*
 * Spawns a copy of agentPrefab at a random child spawn point, turned randomly about the vertical
 * axis. A spawn happens at most once per spawnInterval, checked every second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AgentSpawner : MonoBehaviour {
	public GameObject agentPrefab;

	private float timeAtLastSpawn;
	public float spawnInterval = 5f;
	public float destroyDelay = 10f;

	List<Transform> spawnPoints = new List<Transform>();

	// Use this for initialization
	void Start () {
		// Spawn points are the children present at Start; spawned agents become children later and
		// are not added.
		foreach (Transform child in transform) {
			spawnPoints.Add(child);
		}
		timeAtLastSpawn = Time.time;
		if (spawnPoints.Count > 0) {
			StartCoroutine ("SpawnNewAgents");
		}
	}

	IEnumerator SpawnNewAgents() {
		while (true) {
			if (Time.time - timeAtLastSpawn > spawnInterval) {
				int randomIndex = Random.Range (0, spawnPoints.Count);

				Transform spawnTransform = spawnPoints [randomIndex];

				// A destroyed point is skipped without resetting the timer, so the next one-second
				// check tries again.
				if (spawnTransform) {
					Quaternion spawnRotation = Quaternion.AngleAxis (Random.Range (0f, 360f), Vector3.up);

					GameObject agentObject = Instantiate (agentPrefab, spawnTransform.position, spawnRotation);

					agentObject.transform.parent = transform;

					timeAtLastSpawn = Time.time;
				}
			}
			yield return new WaitForSeconds (1);
		}
	}
}
