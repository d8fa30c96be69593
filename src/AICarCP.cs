/*
 * A trigger on a child of an AI car that switches on the parent's AICar and AudioSource when the
 * player car enters it.
 */
using UnityEngine;

public class AICarCP : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "PlayerCar")
        {
            transform.parent.GetComponent<AICar>().enabled = true;
            transform.parent.GetComponent<AudioSource>().enabled = true;
        }
    }
}
