using UnityEngine;

/// <summary>
/// While enabled, caps the speed of its body at maxVelocity (m/s).
/// </summary>
public class SimpleVelocityLimiter : MonoBehaviour
{
    public float maxVelocity;

    void FixedUpdate()
    {
        if (rigidbody.velocity.magnitude > maxVelocity)
            rigidbody.velocity = rigidbody.velocity.normalized * maxVelocity;
    }
}
