using UnityEngine;

/// <summary>
/// Holds no behaviour; the empty callbacks do nothing.
/// </summary>
public class DebugControl : MonoBehaviour
{
    void Start()
    {

    }

    void OnGUI()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
