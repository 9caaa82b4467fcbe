/*
 * Destroys what its trigger touches. A Container loses its parent after one second, while an
 * object named exactly EnemyTank is destroyed after one second, removed from the minimap and
 * counted toward the sub-objective. Each case spawns a one-second blast.
 */
using UnityEngine;

public class DestroyNuclearObject : MonoBehaviour
{

    public GameObject blast;
   public void DestroyObject()
    {
        // Only deactivates this object; it stays in the scene.
        gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Container")
        {
            GameObject blast1 = Instantiate(blast, other.transform.position, Quaternion.identity);
            Destroy(other.gameObject.transform.parent.gameObject, 1);
            Destroy(blast1, 1);
        }
        else if (other.gameObject.name == "EnemyTank")
        {
            GameObject blast1 = Instantiate(blast, other.transform.position, Quaternion.identity);
            Destroy(other.gameObject, 1);
            other.GetComponent<bl_MiniMapItem>().DestroyItem(true);
            Destroy(blast1, 1);
            GameManager.instance.updateSubObjective();

        }


    }
}
