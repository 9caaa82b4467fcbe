using UnityEngine;

public class ShakeObject : MonoBehaviour
{
    float shakeAmount;
    float shakeEndTime;

    public void ShakeCamera(float amount, float duration)
    {
        shakeAmount = amount;
        shakeEndTime = Time.time + duration;
    }

    void Update()
    {
        // Each frame of the shake moves the object by a random offset of at most shakeAmount.
        if (Time.time < shakeEndTime)
        {
            transform.position = transform.position + Random.insideUnitSphere * shakeAmount;
        }
    }
}
