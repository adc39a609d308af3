/*
 * Moves a platform body toward one of two transforms. It moves while the player is in a detection
 * area and holds vertical input, and it can slide back to the start when the player leaves.
 * SetDestination stores the target and a unit direction, and FixedUpdate steps the body along it.
 */
using UnityEngine;

public class ElevatorController : MonoBehaviour
{
    public Transform startPoint;
    public Transform endPoint;
    public float speed = 1f;
    public GameObject platform;
    private Rigidbody2D platRig;
    private Transform destination;
    private Vector2 direction;
    private Vector2 startPos;

    public areaIndicator playerDetect;
    public bool snapBack;
    public bool reverseCtrl;
    public bool resetStartPos;
    /// <summary>
    /// Zero until the first OnEnable records the platform's position, so later enables reuse that
    /// first value.
    /// </summary>
    private int initPos;
    // Use this for initialization
    void Start()
    {
        SetDestination( endPoint );
        platRig = platform.GetComponent<Rigidbody2D>();
    }

    void OnEnable()
    {
        if( initPos == 0) 
        {
        startPos = platform.transform.position;
        initPos++;
        }
        
        if(resetStartPos) {
            platform.transform.position = startPos; 
        }
    }
    void FixedUpdate()
    {
        
        if(playerDetect.entered)
        {
            float input = Input.GetAxis("Vertical");
            // Only nearly full input, beyond 0.95 either way, picks a target; reverseCtrl swaps
            // which end up and down select.
            if(input > 0.95f) {
               SetDestination(reverseCtrl ? endPoint : startPoint );
            }
            else if(input < -0.95) {
                SetDestination(reverseCtrl ? startPoint : endPoint );
            }
            

            if(input != 0)
            {
                Vector2 tempPos = platform.transform.position;
            
                // Movement stops once the platform is within one step of the target; with speed 1
                // and a 0.02 s step that is 0.02 units.
                if( Vector3.Distance( platform.transform.position, destination.position) >= speed * Time.fixedDeltaTime) {
                    platRig.MovePosition(tempPos + direction * speed * Time.fixedDeltaTime );
                }
            }
        }
         else if(snapBack)
        {
            // Called every physics step, so the direction is recomputed from the platform's
            // current position toward the start.
            SetDestination(startPoint );
            Vector2 tempPos = platform.transform.position;
            if( Vector3.Distance( platform.transform.position, destination.position) >= speed * Time.fixedDeltaTime) {
                platRig.MovePosition(tempPos + direction * speed * Time.fixedDeltaTime );
            }
        }
    }
    void SetDestination( Transform dest )
    
   {
        destination = dest;
        direction =  (destination.position - platform.transform.position).normalized;
    }
}
