using UnityEngine;

public class test : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Logs the tag of every overlapping collider on each physics step.
    /// </summary>
    private void OnTriggerStay2D(Collider2D col)
    {
        Debug.Log(col.gameObject.tag);
    }
}
