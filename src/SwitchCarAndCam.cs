/*
 * Stores a reference to the scene's GameControl when the component starts.
 */
using UnityEngine;

public class SwitchCarAndCam : MonoBehaviour {
    private GameControl gameControl;
 
 
     // Use this for initialization
     void Start () {
        // Null if no active GameControl exists when Start runs.
        gameControl = FindObjectOfType<GameControl>();

     }
 
    private void OnGUI()
    {
    }

}
