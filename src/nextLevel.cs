/*
 * Moves a player or car that enters this trigger into the next level: it activates that level,
 * records it with GameManagement, moves the camera and the mover to the spawn point, starts a
 * fade, then deactivates the current level.
 */
using UnityEngine;

public class nextLevel : boardChanger {

    public Transform heroNextSpawnPoint;
    public GameObject nextLevelObject;
    public GameObject currentLevelObject;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player" || col.gameObject.tag == "Car")
        {
            nextLevelObject.gameObject.SetActive(true);
            GameManagement.GM.currentLevel = nextLevelObject;

            cameraStorage.camStor.camFollow.SetPosition(heroNextSpawnPoint.position);
            col.gameObject.transform.position = heroNextSpawnPoint.position;


            GameManagement.GM.cameraObj.GetComponent<Fader>().StartFade();

            currentLevelObject.gameObject.SetActive(false);
        }
    }
}//nextLevel
