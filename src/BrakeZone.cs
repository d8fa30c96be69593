/*
 * A trigger volume that slows AI cars inside it: on entry it sets their brake torque and turns on
 * their velocity limiter, and on exit it removes both.
 */
using UnityEngine;

public class BrakeZone : MonoBehaviour
{
    public float enginePower;
    float oldEnginePower;

    public float brakingPower = 20f; 
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "AI" || other.tag == "AIafterCheckpoint")
        {
            other.gameObject.GetComponent<AICar>().BrakePower = brakingPower;
            oldEnginePower = other.gameObject.GetComponent<AICar>().maxEngineTorque;
            other.gameObject.GetComponent<AICar>().maxEngineTorque = oldEnginePower;
            other.gameObject.GetComponent<SimpleVelocityLimiter>().enabled = true;
            // Entering cars get 25000 torque and a speedFactor of 70, which raises AICar's
            // speed-based drag. If this zone sits under an AICar, that parent car is set to 30000
            // and 110.
            other.gameObject.GetComponent<AICar>().maxEngineTorque =  25000;
            other.gameObject.GetComponent<AICar>().speedFactor = 70;

            if (gameObject.GetComponentInParent<AICar>() != null)
            {
                gameObject.GetComponentInParent<AICar>().maxEngineTorque =  30000;
                gameObject.GetComponentInParent<AICar>().speedFactor = 110;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "AI" || other.tag == "AIafterCheckpoint")
        {
            other.gameObject.GetComponent<SimpleVelocityLimiter>().enabled = false;
            other.gameObject.GetComponent<AICar>().BrakePower = 0;
        }
    }
}
