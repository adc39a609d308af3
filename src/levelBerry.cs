using UnityEngine;

/// <summary>
/// Level block for the Berry area.
/// </summary>
public class levelBerry : MonoBehaviour {

    
    // Use this for initialization
    void Start () {
		
	}

    void OnEnable()
    {
       
    }
    // Update is called once per frame
    void Update () {
		
	}

}//levelBerry
