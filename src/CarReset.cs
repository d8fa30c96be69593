/*
 * An empty component: its constructor, Start and Update contain no code.
 */
using UnityEngine;

public class CarReset : MonoBehaviour 
{
    public CarReset()
    {

    }

    void Start()
    {

    }

    void Update()
    {

    }
}
