/*
 * Smoothly moves the camera toward a followed transform in LateUpdate, after the target's movement
 * for the frame. The offset is scaled by the target's local scale, so a negative x scale mirrors
 * it. The resulting point is optionally clamped to a rectangle before SmoothDamp eases toward it.
 * Bounds and depth can be swapped at runtime from a CamSetting.
 */
using UnityEngine;

[System.Serializable]
public class CamBoundry
{
    public float xMin = 0;
    public float xMax = 0;
    public float yMin = 0;
    public float yMax = 0;
}

public class CameraFollow : MonoBehaviour
{
    public bool follow = true;
    public bool clamp = true;
    public Transform followObject;
    public CamBoundry cameraBounds = new CamBoundry();
    public Vector3 offset;
    public float dampTime;
    public float startDepth = -20;

    /// <summary>
    /// SmoothDamp's running velocity. It must persist between frames for the easing to stay
    /// continuous.
    /// </summary>
    private Vector3 velocity = Vector3.zero;
    private Vector3 destination;

    void Start()
    {
       // Start snaps the camera straight over the target at startDepth, with no offset or
       // clamping, so followObject must already be assigned.
       transform.position = new Vector3(followObject.position.x, followObject.position.y, startDepth);
    }

    void LateUpdate()
    {
        if(follow)
        {
            TrackObject();
        }
    }

    void TrackObject()
    {
        if (followObject)
        {
            // For example, offset (2, 1) with target scale (-1, 1) gives (-2, 1), keeping the
            // camera ahead of a left-facing target. The z part is never scaled.
            Vector3 tempOffset = new Vector3(offset.x * followObject.localScale.x, offset.y * followObject.localScale.y, offset.z);
            destination = followObject.position + tempOffset;
            if (clamp)
            {
                // Only x and y are clamped, so depth always follows the target's z plus offset.z.
                destination.x = Mathf.Clamp(destination.x, cameraBounds.xMin, cameraBounds.xMax);
                destination.y = Mathf.Clamp(destination.y, cameraBounds.yMin, cameraBounds.yMax);
            }
            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
        }
    }

    //------------------------------------------------------------------------------------------------------------
    //-----PUBLIC SETTERS AND GETTERS
    //------------------------------------------------------------------------------------------------------------

    public void SetDepth(float depth)
    {
        // Depth lives in offset.z, so it only takes effect through TrackObject, as target z plus
        // this value. It does not replace startDepth.
        offset.z = depth;
    }

    public float GetDepth()
    {
        return offset.z;
    }

    public void SetCameraBounds(CamBoundry newCameraBounds)
    {
        this.cameraBounds = newCameraBounds;
    }

    public void SetPosition(Vector3 position)
    {
        transform.position = position;
    }

    public void SetCameraSettings(CamSetting camSetting)
    {
        SetCameraBounds(camSetting.camBoundry);
        SetDepth(camSetting.depth);
    }
}
