/*
 * Keeps the AICar of every AI-tagged car and every WheelAlignScript disabled from Awake until
 * StartAI enables them all together.
 */
using UnityEngine;

public class AIControl : MonoBehaviour
{
    public GameObject[] enemies;

    void Awake()
    {
        enemies = GameObject.FindGameObjectsWithTag("AI");
        SetAIActive(false);
    }

    void SetAIActive(bool setActive)
    {
        foreach (var item in enemies)
        {
            item.GetComponent<AICar>().enabled = setActive;
        }
        var wheels = FindObjectsOfType<WheelAlignScript>();
        foreach (var item in wheels)
        {
            item.GetComponent<WheelAlignScript>().enabled = setActive;
        }
    }

    public void StartAI()
    {
        SetAIActive(true);
    }
}
