/*
 * Destroys its GameObject destroyInSeconds after Start; ItemFall adds it to the copies it spawns.
 */
using UnityEngine;

public class DestroyOnStart : MonoBehaviour {
	public float destroyInSeconds = .7f;
	void Start () {
		Destroy(gameObject, destroyInSeconds);
	}
}
