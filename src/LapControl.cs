/*
 * Tracks checkpoint, lap and pickup progress for GameControl and runs the end-of-race car flip.
 * Checkpoints are sorted by x position in Awake. CheckpointPassed counts each pass, restarts the
 * checkpoint clock, gives GameControl the next time window, lights the next checkpoint and closes
 * the lap when the count reaches the array length. When all laps are done, or GameControl reports
 * a timeout or damage, RotateCar sets flipCar and FixedUpdate spins the car until its yaw passes
 * 120 degrees. Then the win or loss animation starts; the loss path calls back into
 * GameControl.Loose or Damaged.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class LapControl : MonoBehaviour {
	
	public enum GameEnd
	{
		win, looseTime, looseFuel, Damaged
	}
	
	private GameControl gameControl;			// link to GameControl object
	private GUIControl guiControl;				// link to GUIControl object
	private SoundManager soundManager;			// link to SoundManager object
	public int checkpointsPassed;			// number of checkpoints passed
	private int checkPointsMax;					// max of checkpoints to pass
	public float checkpointTime;				// in case this race is against time, this is the time measured
	public Checkpoint[] checkpoints;			// array that holds all checkpoints
	public int lapsFinished;					// number of laps done
	public int lapsMax;

	public PickUpItem[] pickUpItems;		// holds pick up object to temporally disable them

	/// <summary>
	/// Coin value rather than a count: each Coin pickup kind adds its face value, and GameControl
	/// reads the sum through GetPickups(Coin).
	/// </summary>
	private int coinsPickedUp;
	private int fuelPickedUp;
	/// <summary>
	/// Seconds gained from time pickups, 3 per pickup.
	/// </summary>
	private int timePickedUp;

	/// <summary>
	/// Total passes across all laps; unlike checkpointsPassed it is never reset.
	/// </summary>
	private int allCheckpointsPassed;
	
	public GameEnd gameEnd;
	
	private WinAniCOntrol winAniControl;
	
	private GameObject looseAnimation;

	private VehicleControl car;

	/// <summary>
	/// Runs before GameControl.Start, so the checkpoints are found and sorted before InitGame
	/// lights them. GameObject.Find only returns active objects, so LooseAnimation must start
	/// active for it to be found and hidden here.
	/// </summary>
	void Awake()
	{

		gameControl = UnityEngine.Object.FindObjectOfType(typeof(GameControl)) as GameControl;
		guiControl = UnityEngine.Object.FindObjectOfType(typeof(GUIControl)) as GUIControl;
		soundManager = UnityEngine.Object.FindObjectOfType(typeof(SoundManager)) as SoundManager;

		FindCheckpoints ();

		winAniControl = FindObjectOfType(typeof(WinAniCOntrol)) as WinAniCOntrol;
		looseAnimation = GameObject.Find("LooseAnimation");
		looseAnimation.SetActive(false);

	}
	
	/// <summary>
	/// CheckpointPassed indexes this array by checkpointsPassed to read the next time window, so
	/// the x order decides which window is handed out after each pass.
	/// </summary>
	void FindCheckpoints()
	{
		checkpoints = FindObjectsOfType(typeof(Checkpoint)) as Checkpoint[];
		
		// order by position: from West to East
		checkpoints = checkpoints.OrderBy(checkpoint => checkpoint.gameObject.transform.position.x).ToArray();
	}

	void Start () {

		car = FindObjectOfType(typeof(VehicleControl)) as VehicleControl;
		
		// find all pick up items in the level
		pickUpItems = FindObjectsOfType(typeof(PickUpItem)) as PickUpItem[];
		
		// if there's no game control object, we better make sure there will be one
		if (gameControl == null)
		{
			gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
		}
		
		checkpointsPassed = 0;
		
		lapsFinished = 0;
		
		InitCheckpoints ();
	}
	
	/// <summary>
	/// Answers only the three summary kinds; the per-value coin kinds and any other value give 0.
	/// </summary>
	public int GetPickups(PickUpItem.PickUp pickUp)
	{
		switch(pickUp)
		{
		case PickUpItem.PickUp.Fuel:
				return fuelPickedUp;
		
		case PickUpItem.PickUp.Time:
				return timePickedUp;
		
		case PickUpItem.PickUp.Coin:
				return coinsPickedUp;
		
		default:
				return 0;
		}
	}

	public int GetAllCheckpointsPassed()
	{
		return allCheckpointsPassed;
	}
	
	public int GetLapsFinished()
	{
		return lapsFinished;
	}
	
	/// <summary>
	/// Every pickup plays its sound first. Coin kinds add their value, so a 50 then a 100 coin
	/// shows 150 Coins. Time pickups add 3 to the tally and to GameControl's current window. Fuel
	/// is counted and shown as Fuel 100%. Kinds not listed only play the sound.
	/// </summary>
	public void PickedUp(PickUpItem.PickUp pickUp)
	{
		soundManager.PlaySound(pickUp, string.Empty);
		
		switch(pickUp)
		{
		
			case PickUpItem.PickUp.Fuel:
			{
				fuelPickedUp++;
				guiControl.SetFuelIndicator();
				StartCoroutine(guiControl.SetPlusText("Fuel " + 100 + "%", Color.blue, 1, true));
				
			}	break;
			
			case PickUpItem.PickUp.Time:
			{
				timePickedUp+=3;
				gameControl.SetTime(3f);
				StartCoroutine(guiControl.SetPlusText("+ 3 Seconds", Color.green, 1, true));
			}	break;
			
			case PickUpItem.PickUp.Coin25:
			{
				coinsPickedUp+=25;
				StartCoroutine(guiControl.SetPlusText(string.Empty + coinsPickedUp + " Coins", Color.yellow, 1, true));
			}	break;
            case PickUpItem.PickUp.Coin50:
            {
                coinsPickedUp+=50;
				StartCoroutine(guiControl.SetPlusText(string.Empty + coinsPickedUp + " Coins", Color.yellow, 1, true));
            }   break;
            case PickUpItem.PickUp.Coin70:
            {
                coinsPickedUp+=70;
				StartCoroutine(guiControl.SetPlusText(string.Empty + coinsPickedUp + " Coins", Color.yellow, 1, true));
            }   break;
            case PickUpItem.PickUp.Coin100:
            {
                coinsPickedUp+=100;
				StartCoroutine(guiControl.SetPlusText(string.Empty + coinsPickedUp + " Coins", Color.yellow, 1, true));
            }   break;
            case PickUpItem.PickUp.Coin200:
            {
                coinsPickedUp+=200;
				StartCoroutine(guiControl.SetPlusText(string.Empty + coinsPickedUp + " Coins", Color.yellow, 1, true));
            }   break;
            case PickUpItem.PickUp.Coin300:
            {
                coinsPickedUp+=300;
				StartCoroutine(guiControl.SetPlusText(string.Empty + coinsPickedUp + " Coins", Color.yellow, 1, true));
            }   break;
		}
	}
	
	/// <summary>
	/// LapFinished calls this with true so every pickup is shown again for the next lap.
	/// </summary>
	public void SetPickUpItemsActive(bool active)
	{
		foreach(PickUpItem pickUpObject in pickUpItems)
		{
			pickUpObject.gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// Disables the checkpoint objects themselves, unlike InitCheckpoints, which only unlights them
	/// through SetPointActive.
	/// </summary>
	public void DeactiveCheckpoints()
	{
		foreach(Checkpoint cp in checkpoints)
		{
			cp.gameObject.SetActive(false);
		}
	}
	
	private void InitCheckpoints ()
	{
		foreach(Checkpoint cp in checkpoints)
		{
			cp.SetPointActive(false);
		}

		checkpointsPassed = 0;
	}
	
	public void SetCheckpointTime(float timeTillNextCheckpoint)
	{
		checkpointTime = timeTillNextCheckpoint;
		
	}
	
	public int GetCheckpointsPassed()
	{
		return checkpointsPassed;
	}

	/// <summary>
	/// Lights the checkpoint after lastCP by finding the object named with the next number,
	/// wrapping from the last one (number equal to the array length) to the object named "1". If no
	/// checkpoint carries lastCP nothing is lit; if the named object is missing, the GetComponent
	/// call on null throws.
	/// </summary>
	public void SetCheckpointsActive(int lastCP)
	{
		foreach(Checkpoint cp in checkpoints)
		{
			if(cp.number == lastCP)
			{
				
				if(lastCP == checkpoints.Length)
					GameObject.Find("1").GetComponent<Checkpoint>().SetPointActive(true);
				else
					GameObject.Find((lastCP+1).ToString()).GetComponent<Checkpoint>().SetPointActive(true);

			}
		}

	}
	
	/// <summary>
	/// After the last checkpoint of a lap the time limit of checkpoint 0 is used.
	/// </summary>
	public void CheckpointPassed(int lastCP)
	{
		// increase checkpoints passed by one
		checkpointsPassed++;
		allCheckpointsPassed ++;
		// reset checkpoint time
		checkpointTime = Time.time;
		
		// Once checkpointsPassed reaches Length the limit comes from the first checkpoint, which
		// wraps into the next lap.
		if(checkpointsPassed < checkpoints.Length)
		{
			gameControl.SetTimeToNextCheckpoint(checkpoints[checkpointsPassed].timeToNextCheckpoint);
		}
		else
		{
			gameControl.SetTimeToNextCheckpoint(checkpoints[0].timeToNextCheckpoint);
		}

		// The number of the checkpoint just passed decides which one lights next.
		SetCheckpointsActive(lastCP);

		// A lap closes only when the counter equals the array length exactly, and LapFinished
		// resets it to 0. With 4 checkpoints, the fourth pass ends the lap and the next pass
		// counts as 1 again.
		if(AllCheckpointsPassed())
		{
			LapFinished();
			
		}
		else
		{
			soundManager.PlaySound(PickUpItem.PickUp.none, "checkpointPassed");
		}
		
	}
	
	public float GetCheckpointTime ()
	{
		return checkpointTime;
	}
	
	public void SetCheckPointTime (float time)
	{
		checkpointTime = time;	
	}
	
	public bool AllCheckpointsPassed()
	{
		if(checkpointsPassed == checkpoints.Length)
			return true;
		
		return false;
	}
	
	public void LapFinished()
	{
		// increase number of laps
		lapsFinished++;
		// reset checkpoint counter
		checkpointsPassed = 0;
		// reactivate all hidden pick up objects
		SetPickUpItemsActive(true);
		
		// check if all laps are done
		if(AllLapsFinished ())
		{
			// Hides the seconds-left and speed labels and starts the winning flip, which RotateCar
			// delays by 1 s.
			GameObject.Find("secondsleft").GetComponent<MeshRenderer>().enabled = false;
			GameObject.Find("Tacho").GetComponent<MeshRenderer>().enabled = false;
			gameEnd = GameEnd.win;
			StartCoroutine(RotateCar());
			
			soundManager.PlaySound(PickUpItem.PickUp.none, "win");
		}
		
		guiControl.SetTime(string.Empty, false);		
	}

    /// <summary>
    /// Used for both wins and losses: a win waits 1 s, other endings continue after a zero-length
    /// wait. It then turns off the wheel colliders and marks the car off track while FixedUpdate
    /// spins it.
    /// </summary>
    public IEnumerator RotateCar()
    {
        int checkPoints = GetAllCheckpointsPassed();
        if (gameEnd == GameEnd.win)
            yield return new WaitForSeconds(1);
        else
            yield return new WaitForSeconds(0);

        flipCar = true;
        EnableColliders(false);
        car.CarIsOffTrack(true);
    }

	/// <summary>
	/// Pulses the off-track flag: on after 0.3 s, off again 0.7 s later.
	/// </summary>
	IEnumerator FlipCarAround()
	{
		yield return new WaitForSeconds ( 0.3f );
		car.CarIsOffTrack(true);
		yield return new WaitForSeconds ( 0.7f );
		car.CarIsOffTrack(false);
	}

	void EnableColliders(bool enabled)
	{
		car.SetWheelsCollidersEnabled(enabled);
	}
	
	IEnumerator ShowWinANimation()
	{
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(winAniControl.GetComponent<WinAniCOntrol>().StartWinAnimations());
	}
	
	IEnumerator ShowLooseAnimation()
	{
		yield return new WaitForSeconds(0.1f);

		looseAnimation.SetActive(true);
		
		yield return new WaitForSeconds(3);
		
        if (gameEnd == GameEnd.looseFuel)
        {
            gameControl.Loose("Out of fuel");
        }
        else if (gameEnd == GameEnd.looseTime)
        {
            gameControl.Loose("Out of time!");
        }
        else if (gameEnd == GameEnd.Damaged)
        {
            gameControl.Damaged();
        }
	}
	
	/// <summary>
	/// Exact equality: lapsFinished grows by one per lap, so the win fires on the lap that makes it
	/// equal lapsMax.
	/// </summary>
	public bool AllLapsFinished()
	{
		if(lapsFinished == lapsMax)
			return true;
		
		return false;
	}

    /// <summary>
    /// Set by RotateCar and cleared by FixedUpdate when the spin ends; while it is true, the Car
    /// child turns on every physics step.
    /// </summary>
    bool flipCar;




    /// <summary>
    /// Spins the Car child about its own position at 350 degrees per second while its local yaw is
    /// below 120. Once the yaw is above 120, the colliders come back and the win or loss animation
    /// starts. If the yaw already exceeds 120, the animation starts on the first step without a
    /// spin.
    /// </summary>
    void FixedUpdate()
	{
	
		if (flipCar)
		{
			if (car.transform.FindChild ("Car").transform.localEulerAngles.y < 120) {


                car.transform.FindChild("Car").transform.RotateAround(car.transform.FindChild("Car").transform.position, Vector3.down, -350 * Time.deltaTime);

                return;
			}
		}
		
		if (flipCar)
		{
			if (car.transform.FindChild( "Car" ).transform.localEulerAngles.y > 120) {
				
				EnableColliders(true);
				
				flipCar = false;
				
				if(gameEnd == GameEnd.win)
				{
					
					StartCoroutine(ShowWinANimation());
				}
				else if(gameEnd == GameEnd.looseFuel || gameEnd == GameEnd.looseTime || gameEnd == GameEnd.Damaged)
				{
					StartCoroutine(ShowLooseAnimation());
				}
			}

		}
	}
}
