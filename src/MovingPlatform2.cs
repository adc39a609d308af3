using UnityEngine;

/// <summary>
/// Same back-and-forth mover without flipping, run in physics steps.
/// </summary>
public class MovingPlatform2 : MonoBehaviour
{

    public Transform startPoint;
    public Transform endPoint;
    public GameObject platform;
    public float speed = 1f;
    public bool slowDownOnDirectionChange = true;
    Rigidbody2D platRig;
    Transform destination;
    Vector2 direction;
    float gapDistance;

    // Use this for initialization
    void Start()
    {
        SetDestination(endPoint);
        platRig = platform.GetComponent<Rigidbody2D>();
        gapDistance = Vector3.Distance(startPoint.position, endPoint.position);
    }

    void FixedUpdate()
    {
        Vector2 currentPos = platform.transform.position;
        float distFromDestination = Vector3.Distance(platform.transform.position, destination.position);
        float currentSpeed = speed;
        //slow down while changing directions
        if (slowDownOnDirectionChange)
        {
            // Same slowdown bands as movingPlatform: full speed, half within 1.5 units of an end,
            // a third within 0.5.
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


        // One physics step's travel each physics step, so the speed does not depend on frame rate.
        platRig.MovePosition(currentPos + direction * currentSpeed * Time.fixedDeltaTime);
        if (Vector3.Distance(platform.transform.position, destination.position) < speed * Time.fixedDeltaTime)
        {
            SetDestination(destination == startPoint ? endPoint : startPoint);
        }
    }

    void SetDestination(Transform dest)
    {
        destination = dest;
        direction = (destination.position - platform.transform.position).normalized;
    }
}
