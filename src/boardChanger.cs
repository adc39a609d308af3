/*
 * Shared by nextLevel: in Start it finds the object named CameraMain when no camera was assigned,
 * then caches that camera's CameraControl.
 */
using UnityEngine;

public class boardChanger : MonoBehaviour
{
    [HideInInspector]
    public Camera theCamera;
    [HideInInspector]
    public CameraControl cameraControl;

    void Awake()
    {
        
    }
    // Use this for initialization
    void Start () {
		if(theCamera == null)
        {
            theCamera = GameObject.Find("CameraMain").GetComponent<Camera>();
            
        }
        cameraControl = theCamera.GetComponent<CameraControl>();
    }

}//boardChanger
