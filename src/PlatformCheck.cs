/*
 * Keeps the player riding moving platforms. PlatCheck linecasts from this object to the ground
 * check's last landing spot on the ground layers and adopts any newly hit platform. On each call
 * it then measures how far the current platform moved since the previous call and, while grounded,
 * shifts the player by that amount. It needs Start to have cached the Rigidbody2D first.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlatformCheck : MonoBehaviour
{
    public Transform currentPlatform;
    Rigidbody2D rigid;
    public Vector3 currentPlatformDelta = Vector3.zero;
    public Vector3 lastPlatformPosition = Vector3.zero;
    void Start()
    {
        rigid = GetComponent<Rigidbody2D>();
    }

    public void PlatCheck()
    {
        // The linecast below adds at most one hit, so this list holds zero or one platform.
        List<Transform> platsFound = new List<Transform>();
        bool currentPlatformContained = false;

        RaycastHit2D platformHit = Physics2D.Linecast(transform.position, PlayerStatic.pStat.gCheck.lastLandSpot, PlayerStatic.pStat.gCheck.whatIsGround);
        if (platformHit.transform != null)
        {
            platsFound.Add(platformHit.transform);
            if (currentPlatform == platformHit.transform)
            {
                currentPlatformContained = true;
            }
        }

        if (!currentPlatformContained)
        {
            foreach (Transform platform in platsFound)
            {
                currentPlatform = platform;
                // Resetting the stored position on a switch makes the first delta zero, so the
                // player is not jumped by the gap between platforms.
                lastPlatformPosition = currentPlatform.position;
            }
        }


        // A missed linecast leaves the previous platform current, so it keeps carrying the player.
        if (currentPlatform != null)
        {
            currentPlatformDelta = currentPlatform.position - lastPlatformPosition;
            lastPlatformPosition = currentPlatform.position;

            if (PlayerStatic.pStat.gCheck.grounded == true)
            {
                PlayerStatic.pStat.transform.position = new Vector3(PlayerStatic.pStat.transform.position.x + currentPlatformDelta.x, PlayerStatic.pStat.transform.position.y + currentPlatformDelta.y, PlayerStatic.pStat.transform.position.z + currentPlatformDelta.z);

                if (currentPlatform.GetComponent<Rigidbody2D>() != null)
                {
                    // Only the vertical velocity is copied, which keeps the player from falling
                    // behind a platform moving downward.
                    rigid.velocity = new Vector2(rigid.velocity.x, currentPlatform.GetComponent<Rigidbody2D>().velocity.y);
                }
            }
        }
    }
}
