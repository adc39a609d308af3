/*
 * Whenever the object is disabled outside shutdown, spawns a sprite copy in its place and sets it
 * on the NoCollide layer. The copy is pushed up, pushed sideways by force times a random factor in
 * [-1,1], and spun, then removed by DestroyOnStart.
 */
using UnityEngine;

public class ItemFall : MonoBehaviour {
	public float force = 200f; 
	public float rotation = 50;
	
	void OnDisable(){
		if(GameManagement.GM.isShuttingDown){
			return;
		}
		GameObject copy= new GameObject((gameObject.name +"copy")){
			transform = {
				position = transform.position,
				localScale = transform.localScale
			}
		};

		copy.AddComponent<SpriteRenderer>().sprite=gameObject.GetComponent<SpriteRenderer>().sprite;
		copy.AddComponent<BoxCollider2D>();
		copy.AddComponent<Rigidbody2D>();
		copy.AddComponent<DestroyOnStart>();
		copy.layer=LayerMask.NameToLayer("NoCollide");
		copy.GetComponent<Rigidbody2D>().AddForce(Vector2.up * force);
		copy.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1f, 1f),0)*force);
		copy.GetComponent<Rigidbody2D>().AddTorque(rotation);
		copy.SetActive(true);
	}
}
