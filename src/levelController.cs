/*
 * Counts enemy deaths reported through enemyDead; when the count reaches totalEnemies, it marks
 * the level cleared and calls doSomething.
 */
using UnityEngine;

public class levelController : MonoBehaviour
{
    public int totalEnemies;
    private int enemiesKilled;



    public bool enemiesCleared;




    public levelController level;

    

    // Use this for initialization
    void Start () {
        
    }


    public void enemyDead()
    {
        enemiesKilled += 1;
        // The check is equality, so only the kill that exactly reaches the total sets the cleared
        // state.
        if (totalEnemies == enemiesKilled)
        {
            enemiesCleared = true;
            doSomething();
        }
    }


    public void doSomething()
    {
        
    }

}//levelController
