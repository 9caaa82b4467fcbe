using UnityEngine;

public class WayPoints : MonoBehaviour
{
    public Transform[] points;
    public float speed = 5;
    int currentPoint;

    void Update()
    {
        // Drives toward the current point, and on reaching it turns to the next, round again.
        Vector3 toPoint = points[currentPoint].position - transform.position;
        float step = speed * Time.deltaTime;
        if (toPoint.magnitude <= step)
        {
            transform.position = points[currentPoint].position;
            currentPoint = (currentPoint + 1) % points.Length;
        }
        else
        {
            transform.position = transform.position + toPoint.normalized * step;
        }
        transform.LookAt(points[currentPoint]);
    }
}
