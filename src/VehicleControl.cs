using UnityEngine;

/// <summary>
/// The player's car: its four wheels drive while the car is drivable, on track and not held by an
/// obstacle, and its front wheels steer by the touch buttons.
/// </summary>
public class VehicleControl : MonoBehaviour
{
    public WheelCollider FrontLeftWheel;
    public WheelCollider FrontRightWheel;
    public WheelCollider RearLeftWheel;
    public WheelCollider RearRightWheel;

    public float maxTorque;
    public float maxSteerAngle;
    public float startAcceleration;

    public GUIControl guiControl;

    bool carDrivable;
    bool offTrack;

    void Start()
    {
        if (guiControl == null)
            guiControl = FindObjectOfType<GUIControl>();
    }

    void FixedUpdate()
    {
        // Obstacles.Hold is 0 while an obstacle that was hit holds the car.
        bool held = Obstacles.Hold == 0;

        float torque = 0f;
        if (carDrivable && !offTrack && !held)
            torque = maxTorque;

        FrontLeftWheel.motorTorque = torque;
        FrontRightWheel.motorTorque = torque;
        RearLeftWheel.motorTorque = torque;
        RearRightWheel.motorTorque = torque;

        float steer = maxSteerAngle * guiControl.GeTTouchInput();
        FrontLeftWheel.steerAngle = steer;
        FrontRightWheel.steerAngle = steer;
    }

    public void SetCarDrivable(bool drivable)
    {
        carDrivable = drivable;
    }

    /// <summary>
    /// The starting push at GO, an impulse along the car's forward.
    /// </summary>
    public void SetStartAcceleration()
    {
        rigidbody.AddForce(transform.forward * startAcceleration, ForceMode.Impulse);
    }

    /// <summary>
    /// Speed in km/h, rounded up, reckoned as AICar.SetGear does.
    /// </summary>
    public int GetSpeed()
    {
        return Mathf.CeilToInt(rigidbody.velocity.magnitude * 3.6f);
    }

    public void CarIsOffTrack(bool isOffTrack)
    {
        offTrack = isOffTrack;
    }

    public void SetWheelsCollidersEnabled(bool enabled)
    {
        FrontLeftWheel.enabled = enabled;
        FrontRightWheel.enabled = enabled;
        RearLeftWheel.enabled = enabled;
        RearRightWheel.enabled = enabled;
    }
}
