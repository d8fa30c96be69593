using UnityEngine;

/// <summary>
/// A pickup that the player's car drives through: it tells LapControl its kind and hides itself
/// until LapControl shows the pickups again at the next lap.
/// </summary>
public class PickUpItem : MonoBehaviour
{
    public enum PickUp
    {
        none, Fuel, Time, Coin, Coin25, Coin50, Coin70, Coin100, Coin200, Coin300
    }

    public PickUp pickUp;

    LapControl lapControl;

    void Start()
    {
        lapControl = FindObjectOfType<LapControl>();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "PlayerCar")
        {
            lapControl.PickedUp(pickUp);
            gameObject.SetActive(false);
        }
    }
}
