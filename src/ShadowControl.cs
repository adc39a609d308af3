/*
 * Keeps a shadow sprite on the ground under this object. Each frame it casts a ray along -up for
 * rayLength against layerMask, moves the shadow to a qualifying hit point and narrows the shadow's
 * x scale as the height grows.
 */
using UnityEngine;

public class ShadowControl : MonoBehaviour {
    public GameObject shadowSpriteObject;
    public float rayLength;
    public Rigidbody2D rigid;
    public LayerMask layerMask;

    void Awake () {
	}
	
	void Update () {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, -transform.up, rayLength, layerMask);
        if (hit.collider != null && hit.transform != null) 
        {
            if (hit.transform.tag == "ground" || hit.transform.gameObject.layer == 0 || hit.transform.gameObject.layer == 11)
            {
                float shadowDist = Mathf.Abs(hit.point.y - transform.position.y);


                shadowSpriteObject.transform.position = hit.point;

                float scaleVal = 2.95f;
                
                if (shadowDist > 1) 
                {
                    // Example: at 2 units up the width is 2.95 / 2 = 1.475; at 1 unit or less it
                    // stays 2.95.
                    scaleVal = scaleVal / shadowDist;
                }
        
                shadowSpriteObject.transform.localScale = new Vector3(scaleVal, shadowSpriteObject.transform.localScale.y, shadowSpriteObject.transform.localScale.z);
            }
        }
    }
}
