using UnityEngine;

// How a camera follows the object that carries this: its distance behind, its height and its damping.
public class CamStats : MonoBehaviour
{
    public float distance = 3.0f;
    public float height = 3.0f;
    public float heightDamping = 5.0f;
}
