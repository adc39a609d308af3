/*
 * Shows the arrow and starts this object's bounce Animator when the player or car enters the
 * trigger, and hides both when either leaves.
 */
using UnityEngine;

public class indicatorArrow : MonoBehaviour
{
    public GameObject arrow;
    Animator arrowbounce;
    bool entered;

    void Awake()
    {
        arrowbounce = gameObject.GetComponent<Animator>();
    }
    // Update is called once per frame
    void Update ()
    {
		
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag == "Player" || col.gameObject.tag == "Car")
        {
            // entered stops repeat turn-ons while something is inside; any single exit turns the
            // arrow off, even if the other tagged object is still in the trigger.
            if (!entered)
            {
                turnOnIndicator();
                entered = true;
            }
        }
    }
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player" || col.gameObject.tag == "Car")
        {
            turnOffIndicator();
            entered = false;
        }
    }

    void turnOffIndicator()
    {
        arrow.SetActive(false);
        arrowbounce.enabled = false;
    }
    void turnOnIndicator()
    {
        arrow.SetActive(true);
        arrowbounce.enabled = true;
    }
}
