/*
 * Tracks the player's hp and runs death and respawn. TakeDamage removes one point unless the
 * player is dead or still hurt, then sends LateTakeDamage to the other components on this object.
 * Death strips the player of sprites, colliders, input, velocity and inventory. After
 * respawnWaitTime it moves the player to the spawn point, resets the level and restores everything
 * with 1 hp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    public bool dead = false;
    public bool hurt = false;
    public int hp = 1;
    public float respawnWaitTime = 2;

    void Awake()
    {
        // Registers itself on PlayerStatic so other scripts reach it through pStat; pStat must
        // already exist when this Awake runs.
        PlayerStatic.pStat.pHealth = this;
    }

    /// <summary>
    /// amount is ignored: each accepted hit costs exactly one hp, and a dead or hurt player takes
    /// none.
    /// </summary>
    public void TakeDamage(int amount)
    {
        if(!dead && !hurt){
            hp -= 1;
        }
        else
        {
            return;
        }

        if(hp <= 0)
        {
            hurt = false;
            KillPlayer();
        }
        else
        {
            hurt = true;
            dead = false;
        }
        // This also runs on death; SendMessage logs an error by default if no component here has
        // LateTakeDamage.
        SendMessage("LateTakeDamage");
    }


    public void KillPlayer()
    {
        dead = true;
        SetSpriteRender(false);
        InventoryControl._ic.ClearInventory();
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        SetPhysics(false);
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        GetComponent<InputReader>().enabled = false;
        StartCoroutine("RespawnSetup");
    }

    IEnumerator RespawnSetup()
    {
        yield return new WaitForSeconds(respawnWaitTime);
        gameObject.transform.position = GameManagement.GM.spawnPoint.position;
        GameManagement.GM.SetupLevel();
        RespawnPlayer();
    }

    public void RespawnPlayer()
    {
        // hp is set before LoadInventory, so any ItemHP objects it re-enables add to this base.
        hp = 1; 
        InventoryControl._ic.LoadInventory();
        SetSpriteRender(true);
        
        SetPhysics(true);
        
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        GetComponent<InputReader>().enabled = true;
        dead = false;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    public void SetSpriteRender(bool enabled)
    {
        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
        for(int i = 0; i < sprites.Length; i++)
        {
            sprites[i].enabled = enabled;
        }
    }

    public void SetPhysics(bool enabled)
    {
        GetComponent<CircleCollider2D>().enabled = enabled;
        GetComponent<BoxCollider2D>().enabled = enabled;
    }

}
