/*
 * A switch turned on by a collision with an object carrying one of the listed Tags. It plays the
 * switch clips, swaps the off visual for the on one, deactivates every object in disableList and
 * fires start on triggerObj's Animator. It then turns off its own BoxCollider2D so it can't be
 * pressed again until resetSwitch restores the off visual and the collider.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class Switch : MonoBehaviour
{
    public Transform switchOff;
    public Transform switchOn;

    Transform theSwitchCol;
    public string[] Tags;
    public GameObject[] disableList;    // object that will be affected by this switch
    public GameObject triggerObj;       // object that gets triggered when switch state pressed state is achieved
    public AudioClip[] switchClips;

    public void turnOnSwitch()
    {
        SoundManager.instance.PlayClipAt(transform.position, true, switchClips);
        switchOff.gameObject.SetActive(false);
        switchOn.gameObject.SetActive(true);
        if (disableList.Length > 0)
        {
            turnOffObjects();
        }
        if(triggerObj != null)
        {
            triggerObj.GetComponent<Animator>().SetTrigger("start");
            // Only an object named exactly lightningTurrets also gets triggerThing(1).
            if (triggerObj.name == "lightningTurrets")
            {
                triggerObj.GetComponent<lightningControl>().triggerThing(1);
            }

        }
    }

    public void turnOffObjects()
    {
        int i = 0;
        for (i = 0; i < disableList.Length; i++)
        {
            disableList[i].SetActive(false);
        }

    }



    public void OnCollisionEnter2D(Collision2D col)
    {
        // The loop keeps going after a match, so a tag listed twice turns the switch on twice in
        // one collision.
        for (int i = 0; i < Tags.Length; i++)
        {
            if (col.gameObject.tag == Tags[i])
            {
                turnOnSwitch();
                // disable self in case projectile settles on switch
                gameObject.GetComponent<BoxCollider2D>().enabled = false;
                triggerSomething();
            }
        }
    }

    public void resetSwitch()
    {
        // turn off switch
        switchOff.gameObject.SetActive(true);
        switchOn.gameObject.SetActive(false);
        // reenable collider
        gameObject.GetComponent<BoxCollider2D>().enabled = true;

    }

    public void triggerSomething()
    {
    }

}
