/*
 * Every frame, casts a short line ahead in the facing given by x scale and flips the
 * MobileCharacter when it touches the wall layer. Since flipping reverses the scale, the line
 * turns around too.
 */
using UnityEngine;

public class DetectWall : MonoBehaviour
{
    public float lookDistance = 1;
    public LayerMask whatIsWall;

    void Update()
    {
        // Looking for the wall
        Vector2 lookEnd = new Vector2(transform.position.x +
            lookDistance * transform.localScale.x, transform.position.y);
        bool wallHit = Physics2D.Linecast(transform.position,
            lookEnd, whatIsWall);

        if (wallHit)
            transform.GetComponent<MobileCharacter>().Flip();
    }
}
