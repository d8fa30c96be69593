using UnityEngine;

public class WheelAlignScript : MonoBehaviour
{
    public WheelCollider CorrespondingCollider; // drag the appropriate wheel collider here
    GameObject SlipPrefab; // Particle System towed by the wheels, buggy
    public float RotationValue;

    void Update()
    {
        // Steering angle is added on the y axis, and the built-up spin on the x axis.
        transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler(RotationValue, CorrespondingCollider.steerAngle, 0f); // set the wheel gameObject to the corresponding wheel collider

        // rpm × 6 is degrees per second; the extra ×100 makes the spin faster.
        RotationValue += CorrespondingCollider.rpm * 100 * 6 * Time.deltaTime; // rotate the wheel according to RPM
    }
}
