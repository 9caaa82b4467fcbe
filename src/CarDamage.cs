/*
 * Holds a car's health and, the first time it reaches zero or less, spawns a two-second blast,
 * plays its Animation and destroys the car three seconds later.
 */
using UnityEngine;

public class CarDamage : MonoBehaviour
{

    public GameObject blast;

    bool dead;

    public float health = 20;

    void Start()
    {
    }

    public void ReduceCarHealth(float damage)
    {
        health = health - damage;
        // dead limits the death sequence to one run; later hits only lower health.
        if (health <= 0 && !dead)
        {
            dead = true;
            GameObject blast1 = Instantiate(blast, transform.position, transform.rotation);
            Destroy(blast1, 2);
            GetComponent<Animation>().Play();
            Destroy(gameObject, 3);
        }
    }
}
