/*
 * Runs a timed lightning effect: shocks the linked Moldy, plays shock animations on this object
 * and the lab with an alarm, then stops them after Moldy's shock length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoldyLightningControl : MonoBehaviour
{
    public Moldy moldy;
    private Animator anim;
    public Animator labAnim;

    public AudioClip alarmClip;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void HashTagTrigger()
    {
        StartCoroutine(ShootLightning());
        // Runs after the coroutine's triggers and alarm, since StartCoroutine executes up to its
        // first yield immediately.
        moldy.Shock();
    }

    IEnumerator ShootLightning()
    {
        anim.SetTrigger("start");
        labAnim.SetTrigger("Shock");
        SoundManager.instance.PlayClipAt(alarmClip, transform.position, false);

        yield return new WaitForSeconds(moldy.shockLength);

        anim.SetTrigger("stop");
        labAnim.SetTrigger("stopShock");

        if (moldy.hp <= 0)
        {
            labAnim.SetTrigger("run");
        }
    }
}
