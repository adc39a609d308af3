/*
 * When the player or a car enters the box trigger, activates the destination level and makes it
 * current, moves the camera and the entering object to the next spawn point, then fades and
 * deactivates the level being left.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class ZoneEnd : ZoneChange {

    private void OnTriggerEnter2D(Collider2D col) {
        if(col.tag == "Player" || col.tag == "Car") {
            TransferToNextSpawn(col.transform);
        }
    }

    private void TransferToNextSpawn(Transform trans) {
        destLevel.SetActive(true);
        GameManagement.GM.currentLevel = destLevel;
        GameManagement.GM.cameraObj.GetComponent<CameraFollow>().SetPosition(nextSpawnPoint.position);

        trans.position = nextSpawnPoint.position;
        // The player's velocity is zeroed even when the object entering is a car.
        PlayerStatic.pStat.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        GameManagement.GM.cameraObj.GetComponent<Fader>().StartFade();

        // This object sits inside thisLevel and is disabled along with it, so this step comes
        // last.
        thisLevel.SetActive(false);
    }
}
