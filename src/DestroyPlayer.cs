/*
 * Any collision with a Player-tagged object deals 1000 damage to the player through GameManager.
 */
using UnityEngine;

public class DestroyPlayer : MonoBehaviour {

	void Start () 
    {
	
	}

    void OnCollisionEnter(Collision other)
    {
        if (other.transform.CompareTag("Player"))
        {
            GameManager.instance.ReducePlayerHealth(1000);

        }
    }
}
