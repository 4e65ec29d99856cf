/*
 * Holds serialized bomb and wind effect references and a three-value bomb state for a bomb sheep.
 * A collision with an object named "SheepObj" returns early, and the trigger handler has no body.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

public class BombSheep : MonoBehaviour
{
    [SerializeField]
    Transform mBombEffect;
    [SerializeField]
    Transform mWindEffect;
    enum BombState
    {
        None,
        Throwing,
        Exploding
    }

    BombState mBombState;
    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.name == "SheepObj")
        {
            return;
        }
    }

    void OnTriggerEnter(Collider other)
    {
    }
}
