/*
 * A simpler waypoint follower: each frame it aims at the current waypoint, turns the front wheels
 * in proportion to the sideways offset, and powers every grounded wheel.
 */
using UnityEngine;

public class AICarSimple : MonoBehaviour
{
    public Transform CarTransform;
    public WheelCollider WCFrontLeft;
    public WheelCollider WCFrontRight;
    public WheelCollider WCRearLeft;
    public WheelCollider WCRearRight;
    public Transform[] Waypoints; 
    public GameObject waypointContainer;
    public int CurrentWaypointIndex;
    public float EnginePower = 50.0f;
    public float MaxSteerAngle = 20.0f;

    void GetWaypoints()
    {
        // GetComponentsInChildren includes the container's own transform, so the array is one slot
        // shorter and the container is skipped when copying.
        Transform[] children = waypointContainer.GetComponentsInChildren<Transform>();
        Waypoints = waypointContainer.GetComponentsInChildren<Transform>();

        Waypoints = new Transform[children.Length-1];
        
        int counter = 0;

        foreach (var item in children) {
            if (item != waypointContainer.transform) {
                Waypoints[counter] = item;
                counter++;
            }
        }
    }

    void  Start (){
        GetWaypoints();
    }

    void Update ()
    {
        // Find the relative position of the Target
        Vector3 RelativeWaypointPosition = CarTransform.InverseTransformPoint(new Vector3(Waypoints[CurrentWaypointIndex].position.x,CarTransform.position.y , Waypoints[CurrentWaypointIndex].position.z));
        
        float steer = RelativeWaypointPosition.x / RelativeWaypointPosition.magnitude;
        float acceleration;
        // Throttle is cut once the sideways share reaches 0.5. For example, a local offset of (3,
        // 0, 4) gives steer 0.6 and no throttle, while (0, 0, 5) gives full throttle of 1.
        if (Mathf.Abs(steer) < 0.5f)
            acceleration =  RelativeWaypointPosition.z / RelativeWaypointPosition.magnitude - Mathf.Abs(steer);
        else
            acceleration = 0.0f;
        
        float motor = EnginePower*acceleration;
        float _steerAngle = MaxSteerAngle*steer;
        
        // Wheels off the ground get zero torque; all four wheels drive, while only the front ones
        // steer.
        WCFrontLeft.motorTorque   = (WCFrontLeft.isGrounded ? motor : 0);
        WCFrontRight.motorTorque  = (WCFrontRight.isGrounded ? motor : 0);
        WCRearLeft.motorTorque    = (WCRearLeft.isGrounded ? motor : 0);
        WCRearRight.motorTorque   = (WCRearRight.isGrounded ? motor : 0);
        
        WCFrontLeft.steerAngle  = _steerAngle;
        WCFrontRight.steerAngle = _steerAngle;
    }
}
