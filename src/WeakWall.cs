using UnityEngine;

/// <summary>
/// Broken only by large banana shots, pushing in the shot's direction.
/// </summary>
public class WeakWall : MonoBehaviour {
	//this is so you can test stuff locally and just change with increasing or decreasing
	public float force = 5000;
    /* 
        when "BananaBulletLarge" collides with this game object
        create a rigid body and add a force causing it to breakio
    */
    private void OnCollisionEnter2D(Collision2D col)
    {
        //need to get the name of the projectile first
        if (col.transform.tag == "projectile" && col.transform.name.Contains("BananaBulletLarge")) // must be large banana to break wall as a rigidbody can affect smaller bananas
        {
            // create rigid, unless an earlier shot already did
            Rigidbody2D rigid = GetComponent<Rigidbody2D>();
            if (rigid == null)
                rigid = gameObject.AddComponent<Rigidbody2D>();
            rigid.AddForceAtPosition(new Vector2(force * col.transform.localScale.x, 100), col.transform.position);
            // The loose wall falls for 2 seconds, then is removed.
            Destroy(gameObject, 2);
        }
    }
}
