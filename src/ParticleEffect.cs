/*
 * Plays this object's particle system on TakeDamage; the damage amount is ignored and child
 * systems are not played.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleEffect : MonoBehaviour
{
    public void TakeDamage(int damage)
    {
        GetComponent<ParticleSystem>().Play(false);
    }
}
