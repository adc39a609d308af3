/*
 * Spawns enemy copies as children of this object one at a time, up to maxNumberOfSpawns. The first
 * spawns in Start, and each later one appears spawnDelay seconds after the previous one is gone.
 * spawnTime is refreshed every frame while the current enemy exists, so the delay counts from its
 * destruction.
 */
using UnityEngine;


public class baddieSpawner : MonoBehaviour {

	public GameObject enemy;
	public int maxNumberOfSpawns = 3;
	GameObject[] spawnedEnemies = new GameObject[5];
	float spawnTime;
	public float spawnDelay = 3f;
	int index;
	// Use this for initialization
	void Start () {
		// The array is resized to maxNumberOfSpawns so that every index Spawn can receive fits.
		spawnedEnemies = new GameObject[maxNumberOfSpawns];
		Spawn (index);
	}
	
	// Update is called once per frame
	void Update () {
		// With a maximum of 3, indices 0, 1 and 2 are spawned; once index reaches 2, Update
		// returns and nothing further happens.
		if (index+1 >= maxNumberOfSpawns)
			return;
		if (spawnedEnemies [index] == null) {
			if (Time.time > spawnTime + spawnDelay) {
				index++;
				ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem> ();
				// The loop breaks after its first pass, so only the first child particle system
				// plays.
				for (int i = 0; i < ps.Length; i++) {
					ps [i].Play ();
					break;
				}
				Spawn (index);
			}
		} else {
			spawnTime = Time.time;
		}
	}

	void Spawn(int i){
		if (i >= maxNumberOfSpawns)
			return;
		spawnedEnemies [i] = Instantiate (enemy, transform.position, transform.rotation);
		spawnedEnemies [i].transform.parent = transform;
	}
}
