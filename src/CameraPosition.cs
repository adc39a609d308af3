/*
 * Shares the first awakened instance statically and moves its transform to given points.
 */
using UnityEngine;

public class CameraPosition : MonoBehaviour
{
    public static CameraPosition instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void SetCameraPostion(Vector2 position)
    {
        // The Vector2 converts with z set to zero.
        transform.position = position;
    }
}
