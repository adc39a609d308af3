/*
 * Base for per-level controllers: it finds the Level on the same object and in Start sets its
 * state from GetStartState and activates the matching phase; subclasses override GetStartState and
 * OnEnable.
 */
using UnityEngine;

public class CustomLevel : MonoBehaviour
{
    public Level level;
	

    protected virtual void Start()
    {
        level = GetComponent<Level>();

        level.State = GetStartState();
        level.UpdateState();
    }

    protected virtual void OnEnable()
    {
        // OnEnable can run before Start, so this gives subclasses a level to use at that point.
        if (level == null)
        {
            level = GetComponent<Level>();
        }
    }

    protected virtual int GetStartState()
    {
        return 0;
    }

	protected virtual void SpawnCar (int spawnIndex) {

		// spawnIndex must be a valid index into carSpawnPoints.
		GameManagement.GM.car.gameObject.SetActive (true);
		GameManagement.GM.car.transform.position = GameManagement.GM.car.carSpawnPoints [spawnIndex].position;

	}

}
