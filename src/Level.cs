using UnityEngine;

//Required on every level
public class Level : MonoBehaviour
{
    public int id; // unused?
    public string levelName;
    int state;
    /// <summary>
    /// StateChange is only sent on a real change; setting the same value does nothing.
    /// </summary>
    public int State
    {
        get
        {
            return state;
        }
        set
        {
            if (state != value)
            {
                state = value;
                SendMessage("StateChange", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    /// <summary>
    /// A state past the last setting falls back to the last one.
    /// </summary>
    public CamSetting[] camSettings; //Not all levels may match one camSetting to a state
    public GameObject[] phases;

	//theme music clips
	public AudioClip[] musicClips;

	CameraFollow camFollow;
	Fader fader;
	AudioSource audioSource;

    /// <summary>
    /// Awake takes references so OnEnable, which can run before Start, can use them.
    /// </summary>
    void Awake()
    {
        levelName = gameObject.name;
        camFollow = GameManagement.GM.cameraObj.GetComponent<CameraFollow>();
        fader = GameManagement.GM.cameraObj.GetComponent<Fader>();
	
    }

    void Start() {
		audioSource =  GameManagement.GM.cameraObj.GetComponent<AudioSource>();
		UpdateMusic ();
    }

    /// <summary>
    /// Exactly one phase, the one matching state, stays active.
    /// </summary>
    public void UpdateState()
    {
        for (int i = 0; i < phases.Length; ++i)
        {
            if (i == state)
            {
                phases[i].SetActive(true);
            }
            else
            {
                phases[i].SetActive(false);
            }
        }
    }

    //changes camera settings depending on phase
    void OnEnable()
    {
		fader.screenOverlay.gameObject.SetActive(true);
		fader.SetColor(Color.black);

        // With 2 settings and state 3, 4 > 2 picks setting index 1.
        if (state+1 > camSettings.Length)
        {
            camFollow.SetCameraSettings(camSettings[camSettings.Length-1]);
        }
        else
        {
            camFollow.SetCameraSettings(camSettings[state]);
        }

        if (phases.Length > 0)
        {
            // Assumes state is a valid phase index.
            phases[state].SetActive(true);
        }

		UpdateMusic ();
    }

	//change music theme when needed
	void UpdateMusic() {


		if (audioSource == null) {
			return; // this will fix the error of changing the audio clip when the game loses focus
		}

		if (musicClips.Length == 0) {
			// no music needed
			audioSource.Stop ();
			return; 
		}

		// A single clip plays for every state; otherwise clips are indexed by state.
		int musicIndex = musicClips.Length > 1 ? state : 0;

		// The clip only restarts when it changes, so re-entering a level keeps the music going.
		if (audioSource.clip != musicClips [musicIndex]) {
		
			audioSource.Stop ();

			audioSource.clip = musicClips [musicIndex];
			audioSource.Play ();
		} else if (!audioSource.isPlaying) {
			audioSource.Play ();
		}
		
	}

}
