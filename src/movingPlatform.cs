/*
 * Moves a platform back and forth between two points with Rigidbody2D.MovePosition each physics
 * step, optionally slowing near the ends and mirroring it on each turn. SetDestination picks the
 * target and unit direction; FixedUpdate moves along that direction and switches to the other
 * point once within one full-speed step.
 */
using UnityEngine;

public class movingPlatform : MonoBehaviour {

    public Transform startPoint;
    public Transform endPoint;
    public GameObject platform;
    public float speed = 1f;
    public bool flipOnTurn = false;
    public bool slowDownOnDirectionChange = true;
    Rigidbody2D platRig;
    Transform destination;
    Vector2 direction;
    float gapDistance;

	// Use this for initialization
	void Start () {
        SetDestination(endPoint);
        platRig = platform.GetComponent<Rigidbody2D>();
        gapDistance = Vector3.Distance(startPoint.position, endPoint.position);
	}
	
	void FixedUpdate () {
        Vector2 currentPos = platform.transform.position;
        float distFromDestination = Vector3.Distance(platform.transform.position, destination.position);
        float currentSpeed = speed;
        //slow down while changing directions
        if (slowDownOnDirectionChange)
        {
            // Speed tiers depend on distance to the destination, and gapDistance minus that
            // distance stands for distance from the origin. With a gap of 6 and speed 3, the speed
            // is 3 at distance 4, 1.5 at distance 1 and 1 at distance 0.3.
            if (distFromDestination > 1.5 && distFromDestination < gapDistance - 1.5)
            {
                currentSpeed = speed;
            }
            else if (distFromDestination > 0.5 && distFromDestination < gapDistance - 0.5)
            {
                currentSpeed = speed / 2;
            }
            else
            {
                currentSpeed = speed / 3;
            }
        }

        platRig.MovePosition(currentPos + direction * currentSpeed * Time.fixedDeltaTime);
        
		// The window is one full-speed step, so steps no larger than that land inside it rather
		// than passing over it.
		if (Vector3.Distance (platform.transform.position, destination.position) < speed * Time.fixedDeltaTime) {
			SetDestination (destination == startPoint ? endPoint : startPoint);
		}
	}

	void SetDestination(Transform dest){
		destination = dest;
		// Direction is measured from the platform's actual position, so each leg corrects any
		// drift.
		direction = (destination.position-platform.transform.position).normalized;
        
        if (flipOnTurn)
        {
            Vector3 tempScale = platform.transform.localScale;
            // Mirrors the platform by sign of travel, keeping its size; along a pure vertical route
            // the y direction sets the flip.
            tempScale.x = Mathf.Sign(direction.x) * Mathf.Abs(tempScale.x);
            if(direction.x == 0)
            {
                tempScale.x = Mathf.Sign(direction.y) * Mathf.Abs(tempScale.x);
            }
            platform.transform.localScale = tempScale;
        }
	}
}
