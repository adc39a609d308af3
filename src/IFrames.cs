/*
 * Runs the player's invulnerability window after a hit: LateTakeDamage fades the sprites under
 * this object to 0.6 alpha, waits iSeconds, clears the hurt flag that blocks further damage in
 * PlayerHealth, then restores full alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IFrames : MonoBehaviour {

    public float iSeconds = 2f;

    Color fullAlpha = new Color(1f,1f,1f,1f);
    Color halfAlpha = new Color(1f,1f,1f,0.6f);

    public void LateTakeDamage()
    {
        StartCoroutine(StartIFrames());
    }

    IEnumerator StartIFrames()
    {
        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();


        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].color = halfAlpha;
        }

        yield return new WaitForSeconds(iSeconds);
        PlayerStatic.pStat.pHealth.hurt = false;

        // Sprites are fetched again, so renderers that appeared during the wait are restored too.
        sprites = GetComponentsInChildren<SpriteRenderer>();
        for (int j = 0; j < sprites.Length; j++)
        {
            sprites[j].color = fullAlpha;
        }
    }
}
