/*
 * Applies damage to an enemy, mirrors its health on a slider, and on first reaching zero hides its
 * canvas, disables its collider, detaches it, notifies GameManager, spawns a blast and destroys
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaneScript : MonoBehaviour
{
	public float enemyHealth;
	public GameObject mainCanvas;
	public Slider healthSlider;
	bool dead;

	public void ReduceEnemyHealth(float damage)
	{
		enemyHealth -= damage;
		healthSlider.value = enemyHealth;

		// The dead flag keeps this block to one run while further hits still land during the
		// three-second delay before Destroy.
		if (enemyHealth <= 0 && !dead)
		{
			dead = true;
			mainCanvas.SetActive(false);

			if (GetComponent<CapsuleCollider>())
			{
				GetComponent<CapsuleCollider>().enabled = false;
			}
			else if ( GetComponent<BoxCollider>())
			{
				GetComponent<BoxCollider>().enabled = false;
			}

			transform.parent = null;
			GameManager.instance.updateSubObjective();
			
			GameObject blast1 = Instantiate(blast, transform.position, transform.rotation);
			Destroy(blast1, 2f);
			Destroy(gameObject, 3f);
		}

	}

	public GameObject blast;
	public int layerMask = 1 << 9;


}
