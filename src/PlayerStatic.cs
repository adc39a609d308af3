/*
 * Shared player state reached through the static pStat, which PlayerMovement reads and writes:
 * input, vertical speed, ground check and health. StartDoorCDTimer raises doorCD, and a coroutine
 * clears it doorCDTime seconds of scaled time later.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(DualGroundCheck))]
public class PlayerStatic : MonoBehaviour
{
    public static PlayerStatic pStat;

    public int direction = 1;
    public float move;
    public float vSpeed;
    public DualGroundCheck gCheck;
    public bool doorCD = false;
    public float doorCDTime = 2f;

    public PlayerHealth pHealth;

    private void Awake()
    {
        if (pStat == null)
        {
            pStat = this;
        }
        else if (pStat != this)
        {
            // A second instance destroys its whole GameObject, so the first stays as pStat.
            Destroy(gameObject);
        }

        gCheck = gameObject.GetComponent<DualGroundCheck>();
    }

    public void StartDoorCDTimer()
    {
        doorCD = true;
        StartCoroutine("DoorCDTimer");
    }

    IEnumerator DoorCDTimer()
    {
        yield return new WaitForSeconds(doorCDTime);
        doorCD = false;
    }
}
