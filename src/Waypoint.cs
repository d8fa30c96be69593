/*
 * A route marker that drops itself onto the ground at Start, links to a next marker, and gives
 * followers a target through CalculateTargetPosition. The marker flagged isStart is kept in a
 * static field.
 */
using UnityEngine;

public class WayPoint : MonoBehaviour
{
    RaycastHit hit;
    Ray ray;
    static WayPoint start;
    public WayPoint next;
    public bool isStart;

    public Vector3 distanceToGround = new Vector3(0, 15, 0);
    public float distanceToThisWaypoint;

    void Start()
    {
        SetWayPoint();
    }

    void SetWayPoint()
    {
        // Casting straight down from the placed position sets the marker distanceToGround above
        // the first surface hit (15 units by default); with no hit it stays where it was.
        ray = new Ray(transform.position, Vector3.down);
        if (Physics.Raycast(ray, out hit))
        {
            transform.position = hit.point + distanceToGround;
        }
    }

    public Vector3 CalculateTargetPosition(Vector3 position)
    {
        // Within distanceToThisWaypoint of this waypoint the follower heads for the next one.
        if (Vector3.Distance(transform.position, position) < distanceToThisWaypoint)
            return next.transform.position;
        return transform.position;
    }

    void Awake()
    {
        // If several markers are flagged isStart, whichever wakes last ends up in start.
        if (isStart)
            start = this;
    }

    void OnDrawGizmos()
    {
        // Editor drawing: a translucent red cube marks the waypoint, and a green line leads to the
        // next one.
        Gizmos.color = new Color(1, 0, 0, 0.3f);
        Gizmos.DrawCube(transform.position, new Vector3(5, 5, 5));
        if (next)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position, next.transform.position);
        }
    }
}
