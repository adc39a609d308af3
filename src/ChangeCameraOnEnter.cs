/*
 * When an object tagged Player enters this trigger, passes this component's camera setting to the
 * main camera's CameraFollow.
 */
using UnityEngine;

public class ChangeCameraOnEnter : MonoBehaviour
{

    private CameraFollow cameraFollow;
    public CamSetting camSetting;
    void Start()
    {
        cameraFollow = Camera.main.GetComponent<CameraFollow>();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player") {
            cameraFollow.SetCameraSettings(camSetting);
        }
    }
}
