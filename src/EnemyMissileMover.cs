/*
 * Launches an enemy missile with one forward impulse. It is removed after Lifetime seconds or on
 * its first collision, and hitting the Player deals damage and spawns an optional two-second
 * effect at the player.
 */
using UnityEngine;
using UnityEngine.Events;


public class EnemyMissileMover : MonoBehaviour
{
    public int Lifetime;
    public GameObject collisionEffect;
    public float Speed = 400.0F;
    public float damage =200;
    void Start()
    {
        Destroy(gameObject, Lifetime);
        gameObject.GetComponent<Rigidbody>().AddForce(transform.forward * Speed, ForceMode.Impulse);
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.transform.CompareTag("Player"))
        {
            GameManager.instance.ReducePlayerHealth(damage);
            Blast(other.transform);
        }
        // Any collision ends the missile, whatever was hit.
        Destroy(gameObject);
    }
    void Blast(Transform collidedObj)
    {
        if (collisionEffect)
        {
            GameObject blast = Instantiate(collisionEffect, collidedObj.position, transform.rotation);
            Destroy(blast, 2f);
        }
    }

}
