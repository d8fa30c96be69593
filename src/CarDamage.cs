/*
 * Shows a damage sprite that advances one step per SetNewImage call, from image 01 up to a cap of
 * 16.
 */
using UnityEngine;

public class CarDamage : MonoBehaviour
{
    /// <summary>
    /// Static, so the count is shared by every CarDamage instance and is reset to 1 by each Start.
    /// </summary>
    public static int Damage_Count;

    // Use this for initialization
    void Start()
    {
        Damage_Count = 1;
        GetComponent<SpriteRenderer>().sprite = Resources.Load("car/carhealth-0" + Damage_Count, typeof(Sprite)) as Sprite;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetNewImage()
    {
        Damage_Count += 1;
        if (Damage_Count > 16)
            Damage_Count = 16;

        // Counts below 10 get a leading zero, so 9 loads car/carhealth-09 and 12 loads
        // car/carhealth-12.
        string path;
        if (Damage_Count < 10)
            path = "car/carhealth-0";
        else
            path = "car/carhealth-";

        GetComponent<SpriteRenderer>().sprite = Resources.Load(path + Damage_Count, typeof(Sprite)) as Sprite;
    }
}
