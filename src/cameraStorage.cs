/*
 * Holds per-level camera limits and orthographic sizes in three parallel 13-entry arrays, plus a
 * dictionary from level name to array index. Awake fills these tables. The first instance becomes
 * the static accessor, which other code also uses to reach the follow camera.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A rectangle of world limits; CameraControl.adjustCameraSettings turns it into the camera's min
/// and max corners.
/// </summary>
[System.Serializable]
public class Boundry
{
	public float xMin;
	public float xMax;
	public float yMin;
	public float yMax;
}
public class cameraStorage : MonoBehaviour
{
		/// <summary>
		/// The same index in maxXYarray, minXYarray and camSize describes one level, the one
		/// levelMap maps to it, so the three arrays must stay aligned.
		/// </summary>
		public Vector2[] maxXYarray = new Vector2[13];
		public Vector2[] minXYarray = new Vector2[13];
	public float[] camSize = new float[13];
	public Dictionary<string, int> levelMap = new Dictionary<string, int>();
		public static cameraStorage camStor;
	public CameraFollow camFollow;
	public Fader fader;
	public CameraPosition camPos;

	void Awake()
	{
		if (camStor == null)
		{
			camStor = this;
		}
		// Replaces the array from the field initializer and must keep one size per level index;
		// for example, index 8, levelHospitalFront, gets 14.
		camSize = new float[]{12f,8f,12f,12f,10f,10f,10f,10f,14f,8f,10f,10f,12f};
		maxXYarray [0] = new Vector2(8f, 1.25f);
		minXYarray [0] = new Vector2(-10f, -0.5f);
		// Dictionary.Add throws on a duplicate key, so each level name can be added only once.
		levelMap.Add("levelpoliceStationFront", 0);

		maxXYarray [1] = new Vector2(9f, 52f);
		minXYarray [1] = new Vector2(-8f, 28f);
		levelMap.Add("levelPoliceStation", 1);

		maxXYarray [2] = new Vector2(137f, 32f);
		minXYarray [2] = new Vector2(87f, -0.5f);
		levelMap.Add("levelRoadToStrawberry", 2);

		maxXYarray [3] = new Vector2(264f, 43f);
		minXYarray [3] = new Vector2(208f, 29f);
		levelMap.Add("levelStrawberry", 3);

		maxXYarray [4] = new Vector2(233f, 110f);
		minXYarray [4] = new Vector2(224f, 74f);
		levelMap.Add("levelStrawberryBuilding1", 4);

		maxXYarray [5] = new Vector2(387.5f, 300f);
		minXYarray [5] = new Vector2(302.2f, 75.8f);
		levelMap.Add("levelstrawberryBuilding2", 5);

		maxXYarray [6] = new Vector2(351f, 284f);
		minXYarray [6] = new Vector2(323f, 277f);
		levelMap.Add("levelMoldyLair", 6);

		maxXYarray [7] = new Vector2(158f, 72.55f);
		minXYarray [7] = new Vector2(75f, 72.41f);
		levelMap.Add("levelBananLevel", 7);

		maxXYarray [8] = new Vector2(-80f, 4f);
		minXYarray [8] = new Vector2(-102.5f, -3.5f);
		levelMap.Add("levelHospitalFront", 8);

		maxXYarray [9] = new Vector2(-76f, 59f);
		minXYarray [9] = new Vector2(-104f, 41f);
		levelMap.Add("levelHospitalLobby", 9);

		maxXYarray [10] = new Vector2(-79.5f, -42f);
		minXYarray [10] = new Vector2(-100f, -55.5f);
		levelMap.Add("levelHospitalMedLab", 10);

		maxXYarray [11] = new Vector2(-12f, -105.1f);
		minXYarray [11] = new Vector2(-175.7f, -127f);
		levelMap.Add("levelMedLabBase", 11);

		maxXYarray [12] = new Vector2(-243.4f, -108f);
		minXYarray [12] = new Vector2(-298.5f, -108f);
		levelMap.Add("levelBerry", 12);

	}
}
