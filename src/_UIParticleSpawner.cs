/*
 * Spawns a timed sequence of particle prefabs at matching transforms and destroys each one after
 * its own delay. The arrays are parallel and indexed by currentObj. Spawn times must ascend,
 * because only the next entry is compared with timer. Each coroutine run handles one step, adds
 * the frame time to timer, waits a frame, and starts a new run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class _UIParticleSpawner : MonoBehaviour
{

    [Header("Particle Prefabs")]
    public GameObject[] particleList;
    public GameObject[] particleInternalList;

    [Header("Particles spawn time and Destroy time")]
    [Tooltip("Assign the Spawn times in an ascendant order")]
    public float[] particleSpawnTime;
    public float[] particleDestroyTime;

    [Tooltip("Assign the transforms and remember to use the same ammount of array values")]
    [Header("Spawn Positions")]
    public Transform[] customPositions;

    public int currentObj;
    [Header("Current Spawn Time")]
    public float timer;

    void Start()
    {
        // Sized to particleList, so every parallel array needs at least that many entries.
        particleInternalList = new GameObject[particleList.Length];
        StartCoroutine(ParticleCoroutine());
    }

    IEnumerator ParticleCoroutine()
    {
        timer += Time.deltaTime;

        if (currentObj < particleList.Length)
        {
            // At most one particle spawns per frame, so two equal spawn times fire on consecutive
            // frames.
            if (timer >= particleSpawnTime[currentObj])
            {
                particleInternalList[currentObj] = Instantiate(particleList[currentObj], customPositions[currentObj].position, customPositions[currentObj].rotation);
                Destroy(particleInternalList[currentObj], particleDestroyTime[currentObj]);
                currentObj++;
            }
            yield return 0;
            // A fresh coroutine is started each frame instead of looping, and the chain ends once
            // every prefab has spawned.
            StartCoroutine(ParticleCoroutine());
        }
    }
}
