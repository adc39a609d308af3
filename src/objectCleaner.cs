/*
 * Destroys its own object whenever it is disabled or deactivated.
 */
using UnityEngine;

public class objectCleaner : MonoBehaviour
{

    void OnDisable()
    {
        Destroy(this.gameObject);
    }

}
