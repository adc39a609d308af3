/*
 * Pairs a camera boundary with a depth as serializable camera settings; the MonoBehaviour itself
 * is empty.
 */
using UnityEngine;

[System.Serializable]
public class CamSetting {
	public CamBoundry camBoundry;
	public float depth;
}
public class CameraSettings : MonoBehaviour {

}
