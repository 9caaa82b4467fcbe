/*
 * Keeps the camera trailing a target. Start copies spacing and damping from the target's CamStats.
 * Each physics step then eases the camera toward a point above and behind (or in front of) the
 * target, turns it to face the target, and pulls it in to any layer 0 surface between them.
 */
using UnityEngine;
public class CameraSmoothFollow : MonoBehaviour
{
    public Transform target;
    private CamStats followStats;
    public float distance = 3.0f;
    public float height = 3.0f;
    public float damping = 5.0f;
    public bool smoothRotation = true;
    public bool followBehind = true;
    public float rotationDamping = 10.0f;

    // Use this for initialization
    void Start()
    {
        // The target must carry a CamStats; its values replace the inspector's distance, height
        // and damping, while rotationDamping keeps its inspector value.
        followStats = target.GetComponent<CamStats>();
        distance = followStats.distance;
        height = followStats.height;
        damping = followStats.heightDamping;
    }

    void FixedUpdate()
    {
        Vector3 wantedPosition;
        if (followBehind)
            wantedPosition = target.TransformPoint(0, height, -distance);
        else
            wantedPosition = target.TransformPoint(0, height, distance);

        // In FixedUpdate, Time.deltaTime is the fixed step, so with a step of 0.02 and damping 5
        // the camera covers 10% of the remaining gap each step.
        transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * damping);

        if (smoothRotation)
        {
            Quaternion wantedRotation = Quaternion.LookRotation(target.position - transform.position, target.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, Time.deltaTime * rotationDamping);
        }
        else transform.LookAt(target, target.up);

        RaycastHit hit;
        // Mask 1 selects layer 0 only; because this runs after the lerp, a blocking surface snaps
        // the camera straight to the hit point.
        if (Physics.Linecast(target.position, wantedPosition, out hit, 1))
        {
            transform.position = hit.point;
        }
    }
}
