/*
 * Shocks the Moldy strawberry's AI when triggered with type 1; any other type does nothing.
 */
using UnityEngine;

public class lightningControl : MonoBehaviour
{
    public GameObject moldyStrawberry;
    public AudioClip alarmClip;

    public void triggerThing(int type)
    {
        if (type == 1)
        {
            moldyStrawberry.GetComponent<modlyStrawberryAI>().getShocked();
        }
        
    }
}
