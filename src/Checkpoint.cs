/*
 * A checkpoint trigger that reports its number to LapControl when the player's car drives through
 * it. It then disables its collider so it counts only once until SetPointActive turns it back on.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    public LapControl lapControl;
    public VehicleControl car;
    public int number;
    public float timeToNextCheckpoint;

    void Awake()
    {
        car = FindObjectOfType<VehicleControl>();
        lapControl = FindObjectOfType<LapControl>();
    }

    // Use this for initialization
    void Start()
    {
        // The number comes from the object's name, so checkpoints must be named with plain
        // integers or int.Parse throws.
        number = int.Parse(transform.name);
    }

    public void SetPointActive(bool setActive)
    {
        if (renderer != null)
            renderer.enabled = setActive;
        if (collider != null)
            collider.enabled = setActive;
    }

    void OnTriggerEnter(Collider col)
    {
        // The player car is matched by object name, so any object with the same name also counts.
        if (col.gameObject.name == car.gameObject.name)
        {
            lapControl.CheckpointPassed(number);
            collider.enabled = false;
        }
    }
}
