/*
 * Teleports an entering Player to transferPoint after calling its transferPause, if up is held
 * past 0.9 and canTransfer is set. This runs only on entry, so up must already be held when the
 * player arrives.
 */
using UnityEngine;

public class transferCharacter : MonoBehaviour
{
    public Transform transferPoint;
    private BananaControl playerCtrl;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            if (Input.GetAxis("Vertical") > .9f && col.gameObject.GetComponent<BananaControl>().canTransfer == true)
            {
                col.gameObject.GetComponent<BananaControl>().transferPause();
                col.gameObject.transform.position = transferPoint.position;
            }
        }
    }

}
