using UnityEngine;

/// <summary>
/// Follows no target itself in the code shown; it plays the level music, switches tracks and
/// applies per-level bounds and orthographic size.
/// </summary>
public class CameraControl : MonoBehaviour {

	public float xMargin = 1f;
	public float yMargin = 1f;
	public float xSmooth = 8f;
	public float ySmooth = 8f;

	public float dampTime = 0.15f;
	public Vector2 maxXAndY;		// The maximum x and y coordinates the camera can have.
	public Vector2 minXAndY;		// The minimum x and y coordinates the camera can have.
	public GameObject car;			// Reference to the car object in the scene.

	public AudioClip[] playlist;
	AudioSource AudioPlayer;
	public int currentTrack;
	public int newTrack;


	public float scalewidth = 1f;
	public float scaleheight = 1f;

	public int currentHeight;
	public int currentWidth;
	cameraStorage camStorage;

	void Awake () {
		// Setting up the reference.
		car = GameObject.Find("Car");
		AudioPlayer = gameObject.GetComponent<AudioSource>();
	}

	void Start () {
		AudioPlayer.clip = playlist[currentTrack];
		AudioPlayer.Play();

		currentHeight = Screen.height;
		currentWidth = Screen.width;
	}

	// Update is called once per frame
	void LateUpdate () {
	   // Writing newTrack requests a track change, applied here on the next LateUpdate; newTrack
	   // must be a valid index into playlist.
	   if (newTrack != currentTrack)
		{
				AudioPlayer.Stop();
				Debug.Log(newTrack);
                currentTrack = newTrack;
                AudioPlayer.clip = playlist[currentTrack];

                // A disabled AudioSource (see guiManager.toggleMusic) still gets the new clip but
                // does not start it.
                if (AudioPlayer.isActiveAndEnabled)
                {
                    AudioPlayer.Play();
                }
        }
		
		if (currentHeight != Screen.height || currentWidth != Screen.width)
		{
			currentHeight = Screen.height;
			currentWidth = Screen.width;
		}
	}
	/// <summary>
	/// Only x and y of camPosition are used; the camera is always placed at z -10.
	/// </summary>
	public void setupCameraPosition(Vector3 camPosition, string levelName, float camSize)
	{
		// Level names missing from levelMap keep index 0 and get the first level's bounds and
		// size.
		int camSettingsIndex = 0;
		Debug.Log("here");

		// Check if the camStorage object is assigned; if not, assign it.
        if (camStorage == null)
        {
            camStorage = gameObject.GetComponent<cameraStorage>();
        }
		// Retrieve the index for the specified level from the level map.
		if (camStorage.levelMap.ContainsKey(levelName))
        {
			camSettingsIndex = camStorage.levelMap[levelName];
        }
		
		// Update the camera's position with a fixed z-value.
		transform.position = new Vector3(camPosition.x, camPosition.y, -10f);
		
		// Set the boundaries for camera movement based on predefined settings.
		maxXAndY = camStorage.maxXYarray[camSettingsIndex];
		minXAndY = camStorage.minXYarray[camSettingsIndex];
		
		// Set the camera's orthographic size based on the retrieved camera settings.
		GetComponent<Camera>().orthographicSize = camStorage.camSize[camSettingsIndex];
	}
	/// <summary>
	/// A cameraSize of zero or less keeps the current orthographic size.
	/// </summary>
	public void adjustCameraSettings(Boundry cameraBounds, int cameraSize = 0)
	{
		Debug.Log("here");
		maxXAndY = new Vector2(cameraBounds.xMax,cameraBounds.yMax);
		minXAndY = new Vector2(cameraBounds.xMin,cameraBounds.yMin);
		if (cameraSize > 0) {
			GetComponent<Camera>().orthographicSize = cameraSize;
		}
		
	}
}
