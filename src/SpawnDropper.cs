/*
 * While enabled, drops a random prefab from dropArray at this position every min to max seconds,
 * with a random z rotation if randomRotate is set. Each spawn picks the following object in
 * advance and caches its SpriteRenderer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnDropper : MonoBehaviour {
    public GameObject[] dropArray;
    public GameObject nextObject;
    public float minTimeBetweenSpawns;
    public float maxTimeBetweenSpawns;
    public SpriteRenderer sprite;
    public bool randomRotate = true;

	void OnEnable () {
        Random.InitState(System.DateTime.Now.Millisecond);
        // dropArray must hold at least one prefab.
        nextObject = dropArray[Random.Range(0, dropArray.Length)];
        sprite = nextObject.GetComponent<SpriteRenderer>();
        StartCoroutine("Spawn");
    }

    IEnumerator Spawn()
    {
        yield return new WaitForSeconds(Random.Range(minTimeBetweenSpawns, maxTimeBetweenSpawns));

        Quaternion randomRot = Quaternion.identity;

        if(randomRotate == true)
        {
            randomRot = Quaternion.Euler(0,0, Random.Range(0, 359));
        }

        GameObject.Instantiate(nextObject, this.transform.position, randomRot);
        nextObject = dropArray[Random.Range(0, dropArray.Length)];
        sprite = nextObject.GetComponent<SpriteRenderer>();
        // Restarting itself keeps the loop going; disabling the object stops it, and OnEnable
        // starts it again.
        StartCoroutine(Spawn());
    }
}
