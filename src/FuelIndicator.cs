/*
 * A fuel gauge for the player. remainingFuelForSeconds drains a fixed amount each physics step
 * while drawBar is set, and a coroutine refreshes the sprite once a second. Running dry ends the
 * game through GUIControl, GameControl and LapControl. AddValueToBar refills the tank, capped at
 * the starting amount recorded in Awake.
 */
using System.Collections;
using UnityEngine;

public class FuelIndicator : MonoBehaviour
{
    public string pathTofuelImageFolder;
    public int fuelImageCount;
    float fuelImageNumber;
    public Sprite[] fuelImages;

    public float barDisplay;

    public Vector2 pos = new Vector2(20, 40);
    public Vector2 size = new Vector2(60, 20);

    public Texture2D emptyTex;
    public Texture2D fullTex;

    public GameObject emptyTexGUI;
    public GameObject fullTexGUI;
    public bool drawBar;

    public float remainingFuelForSeconds;
    public float maxRemainingSeconds;

    private GameControl gameControl;
    private LapControl lapControl;
    private GUIControl guiControl;
    public GameObject Indicator;

    public int GetImageNumber()
    {
        // This simplifies to the rounded fuel minus one; for example, 5.6 rounds to 6 and gives
        // index 5. The sprite array therefore needs at least as many images as the full tank's
        // rounded value.
        return fuelImageCount - (fuelImageCount - Mathf.RoundToInt(remainingFuelForSeconds) + 1);
    }

    void Awake()
    {
        guiControl = FindObjectOfType<GUIControl>();
        lapControl = FindObjectOfType<LapControl>();
        gameControl = FindObjectOfType<GameControl>();
        // The inspector value is taken as the tank size before any drain, and AddValueToBar never
        // fills past it.
        maxRemainingSeconds = remainingFuelForSeconds;
        fuelImages = Resources.LoadAll<Sprite>(pathTofuelImageFolder);
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(SetFuelIndicator());
    }

    public IEnumerator SetFuelIndicator()
    {
        yield return new WaitForSeconds(1);

        // The coroutine restarts itself each second while more than 0.5 remains; at or below that,
        // the chain ends and the sprite stops changing.
        if (remainingFuelForSeconds > 0.5f)
        {
            GetComponent<SpriteRenderer>().sprite = fuelImages[GetImageNumber()];
            StartCoroutine(SetFuelIndicator());
        }
    }

    public void AddValueToBar(float value = 25)
    {
        remainingFuelForSeconds += value;
        if (remainingFuelForSeconds > maxRemainingSeconds)
            remainingFuelForSeconds = maxRemainingSeconds;
    }

    #region draw fuel bar
    public void DrawBarEnabled(bool enabled)
    {
        drawBar = enabled;
    }

    void FixedUpdate()
    {
        if (drawBar)
        {
            // Drains 1/300 per physics step, which at a 0.02 s step is 1/6 per second.
            remainingFuelForSeconds -= 0.00333333333333333f;

            // Below 0.3 the game is marked over with the out-of-fuel ending and the car-rotation
            // coroutine starts. Clearing drawBar makes this block run only once.
            if (remainingFuelForSeconds < 0.3f)
            {
                guiControl.SetTime(string.Empty  , false);
                guiControl.SetTimeText("Out of fuel!", true);
                gameControl.gameStatus = GameControl.GameStatus.over;
                lapControl.gameEnd = LapControl.GameEnd.looseFuel;
                StartCoroutine(lapControl.RotateCar());
                drawBar = false;
                StopCoroutine("SetFuelIndicator");
                Indicator.GetComponent<SpriteRenderer>().sprite = Resources.Load("nofuel", typeof(Sprite)) as Sprite;
                Indicator.SetActive(true);
                guiControl.SetTimeText(string.Empty, true);
            }
        }
    }
    #endregion
}
