/*
 * Drives a race from setup to the end screen as a per-frame state machine on gameStatus. Update
 * starts in none and plays an intro clip by coroutine. It then counts down in start, polls damage
 * and the checkpoint clock in race, and routes win, loose and Damaged through endscreen to the
 * idle over state. LapControl reports checkpoints and laps and runs the car-flip sequence, which
 * calls back into Loose or Damaged; time pickups and checkpoint hooks rewrite timeToBeat. The end
 * screen coroutine hides the race scene, tallies coin pickups into PlayerPrefs and animates the
 * score before showing the home and retry buttons.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;
using System.Linq;

public class GameControl : MonoBehaviour
{

	/// <summary>
	/// States read by Update each frame. BeforeStart is only passed to SoundManager.PlaySound for
	/// the intro clip and is never assigned to gameStatus here, and over is the state where Update
	/// does nothing.
	/// </summary>
	public enum GameStatus
	{
		start,
		race,
		pause,
		win,
		loose,
		over,
		endscreen,
        none,
        Damaged,
        BeforeStart
	}
	/// <summary>
	/// Only againstTime turns on the checkpoint clock in the race branch; InitGame's switch handles
	/// againstTime and none, so againstEnemies leaves it without effect.
	/// </summary>
	public enum GameMode
	{
		againstTime, againstEnemies, none
	}

    private int score;

    /// <summary>
    /// Static so it can be read without a reference; ShowEndScreen sets it false and ScoreAnimation
    /// sets it true once the totals are saved.
    /// </summary>
    public static bool Finish_Score;
    GameObject Indicator;

	public GameControl.GameMode gameMode = GameControl.GameMode.none;
	// defines the game status
	public GameControl.GameStatus gameStatus = GameControl.GameStatus.none;
	// link to lapControl object
	public LapControl lapControl;
	// link to GUI object
	public GUIControl guiControl;
	// link to VehicleControl object
	public VehicleControl vehicleControl;
	//link to AIControl object
	public AIControl aiControl;
	// link to sound manager object
    public SoundManager soundManager;
    SoundtrackControl soundControl;
	// link to endscreen GUI object
	public GameObject endscreenGUI;
	// countdown time from 3 to 0
	private float countdown = 3f;
	/// <summary>
	/// Waypoint indices handed out through the Add, Delete and IsWaypointUsed helpers; List.Add
	/// does not reject duplicates.
	/// </summary>
	public List<int> resetWaypointsAlreadyUsed;

	private int _laps;

	private float startTime;
	/// <summary>
	/// Seconds allowed since LapControl's checkpoint time in againstTime mode; pickups and
	/// checkpoint callbacks rewrite it during the race.
	/// </summary>
	public float timeToBeat = 8f;
	/// <summary>
	/// Shared by the countdown and the race clock; its last race value is what CheckpointFinished
	/// and SetTimeToNextCheckpoint build on.
	/// </summary>
	private float timeLeft;

	private float timePlus;

    bool countdownSoundAlreadyPlayed;

    Sprite OutTime_Tex;

	public int laps {
		set;
		get;
	}

    float _endTime;

    public float endTime
    {
        get;
        set;
    }

    GameObject Help;

    GameObject Car_Damage;

    /// <summary>
    /// Caches the pickup clip so ScoreAnimation can put it back after borrowing that AudioSource
    /// for the tally sounds, loads the end-screen assets from Resources and hides the status
    /// indicator. Help stays visible only in the scene named Track1, where the start branch hides
    /// it at GO.
    /// </summary>
    void Awake()
    {
        acPickupPointTemp = soundManager.acPickupPoint.clip;
        ScoreCountingSound = Resources.Load("scoring") as AudioClip;
        ScoreCountingSoundStart = Resources.Load("scorestartsound") as AudioClip;
        IsPlayed = false;
        Car_Damage = GameObject.Find("CarDamage");
        Indicator = GameObject.Find("Indicator");
        Indicator.SetActive(false);
        Application.targetFrameRate = 60;
        OutTime_Tex = (Sprite)Resources.Load("timeexpire", typeof(Sprite));
        Help = GameObject.Find("Help");
        if(Application.loadedLevelName!= "Track1")
        Help.SetActive(false);
    }

	/// <summary>
	/// Start runs after every Awake in the scene, so LapControl has already gathered and sorted its
	/// checkpoints when InitGame uses them. The player car is found by the PlayerCar tag and
	/// replaces any inspector value.
	/// </summary>
	void Start ()
	{
		soundControl = UnityEngine.Object.FindObjectOfType<SoundtrackControl>();
		vehicleControl = GameObject.FindGameObjectWithTag ("PlayerCar").GetComponent<VehicleControl>();

        if (guiControl == null)
        {
            guiControl = FindObjectOfType(typeof(GUIControl)) as GUIControl;
        }	
		InitGame();		
	}
	
	/// <summary>
	/// In againstTime it passes the number of Checkpoint objects as lastCP, which
	/// SetCheckpointsActive treats as the final checkpoint, so the object named "1" is lit first if
	/// a checkpoint carries that number. In none it hides the time labels and disables the
	/// checkpoints.
	/// </summary>
	void InitGame()
	{

		guiControl.SetTimeText (string.Empty, false);

		switch(gameMode)
		{
			case GameControl.GameMode.againstTime:
			
				lapControl.SetCheckpointsActive(FindObjectsOfType<Checkpoint>().Length);

				break;
			
			case GameControl.GameMode.none:
				
				
				guiControl.SetTime(string.Empty, false);
				guiControl.SetTimeText(string.Empty, false);
				lapControl.DeactiveCheckpoints();
				
				break;
		}
	}
	
	/// <summary>
	/// timeLeft counts down from 3 s since startTime: 1.2 s after startTime it is 1.8, which
	/// CeilToInt shows as 2.
	/// </summary>
	public void Countdown ()
	{
		timeLeft = countdown - (Time.time - startTime);
	}
	
	public void SetGameStatus(GameControl.GameStatus newGameStatus)
	{
		gameStatus = newGameStatus;
	}
	
	public void DeleteWaypointFromList(int waypointUsed)
	{
		resetWaypointsAlreadyUsed.Remove(waypointUsed);
	}
	
	public void AddWaypointToList(int waypointUsed)
	{
		resetWaypointsAlreadyUsed.Add(waypointUsed);
	}
	
	/// <summary>
	/// Returns the requested index if it is not in the list. Otherwise it records and returns the
	/// next index: asking for 4 with 4 used adds 5 and returns 5. Only one step is taken, so 5
	/// comes back even if 5 was already listed.
	/// </summary>
	public int IsWaypointUsed(int waypointUsed)
	{
		foreach(int used in resetWaypointsAlreadyUsed)
		{
			if(used == waypointUsed)
			{
				AddWaypointToList(waypointUsed+1);
				return waypointUsed+1;
			}
		}
		return waypointUsed;
	}

    /// <summary>
    /// Lets the intro clip play only once, because Update starts StartNewSound again on every frame
    /// spent in none.
    /// </summary>
    bool IsPlayed;

    /// <summary>
    /// Waits for the length of SoundManager's static BeforeStart clip, then switches to start.
    /// Coroutines started after the first skip straight to the final zero wait.
    /// </summary>
    IEnumerator StartNewSound()        
    {        
        if (IsPlayed == false)
        {            
            soundManager.PlaySound(GameStatus.BeforeStart);
            IsPlayed = true;
            yield return new WaitForSeconds(SoundManager.audioClipBeforeStart.length);
        	gameStatus = GameStatus.start;
        }
        yield return new WaitForSeconds(0);
    }
	
	void Update ()
    {
		switch(gameStatus)
		{
			case GameControl.GameStatus.none:

				// This branch runs every frame until the intro coroutine switches to start.
				// InitGame and startTime are therefore refreshed each frame, and the countdown
				// measures from the last frame spent in none.
				InitGame ();

				startTime = Time.time;

                StartCoroutine(StartNewSound());
                              

                break;

			case GameControl.GameStatus.start:
                // The flag limits the countdown sound to one play, although this branch runs every
                // frame.
                if (!countdownSoundAlreadyPlayed)
                {
                    countdownSoundAlreadyPlayed = true;
                    soundManager.PlaySound(GameStatus.start);
                }

				Countdown ();

				// With the 3 s countdown, CeilToInt shows 3, 2 and 1 while timeLeft is above 0,
				// and GO! while it is in (-1, 0]. It reaches -1 once 4 s have passed since
				// startTime, which releases the race.
				if (Mathf.CeilToInt (timeLeft) == -1) {

					guiControl.SetCountdown (string.Empty, false);
					timeLeft = 0;

					// Seeds the checkpoint clock so the first timeToBeat window starts at GO
					// rather than at scene load.
					lapControl.SetCheckPointTime (Time.time);
					if (gameMode == GameControl.GameMode.againstTime) {
						guiControl.SetTimeText ("seconds left", true);
					} else {
						guiControl.SetTime (string.Empty, false);
					}

					// Hands control to the player and the AI together, then switches to race so
					// this release block runs only once.
					vehicleControl.SetCarDrivable (true);	

					aiControl.StartAI ();

					guiControl.FuelBarEnabled (true);

					vehicleControl.SetStartAcceleration ();

					soundManager.EnableSoundtrackCOntrol (true);

					gameStatus = GameControl.GameStatus.race;

                    if(Application.loadedLevelName=="Track1")
                    Help.SetActive(false);
				
				} else if (Mathf.CeilToInt (timeLeft) == 0) {
							
					guiControl.SetCountdown ("GO!", true);

				} else {

					guiControl.SetCountdown (string.Empty + Mathf.CeilToInt(timeLeft), true);

				}

				break;
			
			case GameControl.GameStatus.race:

                // A damage count of exactly 16 ends the race the same way a timeout does. Status
                // freezes in over, LapControl flips the car, and its ShowLooseAnimation later
                // calls Damaged to reach the end screen.
                if (CarDamage.Damage_Count == 16)
                {
                    gameStatus = GameStatus.over;
                    lapControl.gameEnd = LapControl.GameEnd.Damaged;
                    guiControl.SetTime(string.Empty, false);
                    StartCoroutine(lapControl.RotateCar());
                    Indicator.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("cardamage", typeof(Sprite));
                    Indicator.SetActive(true);
                    guiControl.SetTimeText(string.Empty, true);
                }
                else
                {

                    guiControl.SetTacho("Speed: " + vehicleControl.GetSpeed() + " km/h", true);
                    // The clock is skipped while lapsFinished is 1. Remaining time is timeToBeat
                    // minus the seconds since the last checkpoint: with timeToBeat 8 and 3.4 s
                    // elapsed, 4.6 is shown as 5.
                    if (gameMode == GameControl.GameMode.againstTime && lapControl.lapsFinished != 1)
                    {
                        timeLeft = timeToBeat - (Time.time - lapControl.GetCheckpointTime());

                        // The half-second margin lets the label show 0, since CeilToInt of -0.3 is
                        // 0, before the race is lost.
                        if (timeLeft <= -0.5f)
                        {
                            gameStatus = GameStatus.over;
                            lapControl.gameEnd = LapControl.GameEnd.looseTime;
                            guiControl.SetTime(string.Empty, false);
                            StartCoroutine(lapControl.RotateCar());
                            Indicator.GetComponent<SpriteRenderer>().sprite = OutTime_Tex;
                            Indicator.SetActive(true);
                            guiControl.SetTimeText(string.Empty, true);
                        }
                        else
                        {
                            guiControl.SetTime(string.Empty + Mathf.CeilToInt(timeLeft), true);
                        }
                    }
                    else
                    {

                        guiControl.SetTime(string.Empty, false);
                    }

                }

				break;
			
			case GameControl.GameStatus.win:

				Win();
				
				break;
			
			case GameControl.GameStatus.loose:

				Loose("Out of time!");

				break;

            case GameControl.GameStatus.Damaged:

                Damaged();

                break;
			
			// Runs once: the fade, the end-screen sound and the tally coroutine are started, and
			// the state moves to over at once while the coroutines finish the screen.
			case GameControl.GameStatus.endscreen:

                StartCoroutine(ShowEndScreen());
				StartCoroutine (soundControl.FadeOut (4));
				soundManager.PlaySound(GameStatus.endscreen);

                gameStatus = GameStatus.over;

				break;
			
			case GameControl.GameStatus.over:

				break;
		}

	}

	/// <summary>
	/// Rounds the time already used up, minus one second, and adds it to timeLeft: with timeToBeat
	/// 8 and timeLeft 4.6, 8 - 4.6 - 1 = 2.4 rounds to 3, giving 7.6.
	/// </summary>
	public void CheckpointFinished()
	{
		timeToBeat = timeLeft + Mathf.CeilToInt(timeToBeat - timeLeft - 1);
	}

	/// <summary>
	/// Carries the unused time into the next window, because CheckpointPassed restarts the
	/// checkpoint clock first: timeLeft 2.3 and a next window of 5 give timeToBeat 7.3.
	/// </summary>
	public void SetTimeToNextCheckpoint(float time)
	{
		timeToBeat = timeLeft + time;
	}

	/// <summary>
	/// Time pickups add here: with timeToBeat 8, a 3 s pickup extends the current window to 11.
	/// </summary>
	public void SetTime (float timeToAdd)
	{
		timeToBeat += timeToAdd;
	}

    /// <summary>
    /// FindObjectsOfType returns only active objects, so AI cars that are already hidden are
    /// skipped.
    /// </summary>
    public void DeactivateCars()
    {
        AICar[] aiCars = FindObjectsOfType<AICar>();

        for (int count = 0; count < aiCars.Length; count++)
            aiCars[count].gameObject.SetActive(false);
    }

    /// <summary>
    /// Scales a sprite to an orthographic camera's view, which is 2 × orthographicSize world units
    /// high and as wide as the screen aspect allows. With size 5 on 1920×1080 that is 10 by about
    /// 17.8 units, so a sprite 4 units wide with fit factor 1 gets an x scale near 4.44. A factor
    /// of 0 leaves that axis at 1; a factor of 2 fills half the view.
    /// </summary>
    private void ResizeSpriteToScreen(GameObject theSprite, Camera theCamera, int fitToScreenWidth, int fitToScreenHeight)
    {

        SpriteRenderer theSpriteRenderer = theSprite.GetComponent<SpriteRenderer>();
        theSprite.transform.localScale = new Vector3(1, 1, 1);

        float width = theSpriteRenderer.sprite.bounds.size.x;
        float height = theSpriteRenderer.sprite.bounds.size.y;

        float worldScreenHeight = (float)(theCamera.orthographicSize * 2.0);
        float worldScreenWidth = (worldScreenHeight / Screen.height) * Screen.width;

        if (fitToScreenWidth != 0)
        {
            Vector2 scaleChange = new Vector2((worldScreenWidth / width) / fitToScreenWidth, theSprite.transform.localScale.y);
            theSprite.transform.localScale = scaleChange;
        }

        if (fitToScreenHeight != 0)
        {
            Vector2 scaleChange = new Vector2(theSprite.transform.localScale.x, (worldScreenHeight / height) / fitToScreenHeight);
            theSprite.transform.localScale = scaleChange;

        }

    }

    /// <summary>
    /// Hides the indicator, damage display, race HUD, buttons and cars, and limits the main camera
    /// to layers 11 and 12. It then tallies: the coin pickup value becomes score and is added to
    /// the stored coins. Score is saved after the start jingle, and the counter step IncrementValue
    /// is chosen from the score before ScoreAnimation takes over.
    /// </summary>
    IEnumerator ShowEndScreen()
    {
		
        Finish_Score = false;

        Indicator.SetActive(false);

        Car_Damage.SetActive(false);

        endscreenGUI.SetActive (true);

        ResizeSpriteToScreen(GameObject.Find("EndScreen 1"), GameObject.Find("GUIControl3DText").GetComponent<Camera>(), 1, 1);
        Transform[] ar = endscreenGUI.GetComponentsInChildren<Transform>();


        for (int i = 0; i < ar.Length; i++)
        {
            // ar keeps references to the home and retry buttons, so ScoreAnimation can reactivate
            // them later even though they are inactive by then.
            if (ar[i].gameObject.transform.name == "btn_home" || ar[i].gameObject.transform.name == "btn_retry")
                ar[i].gameObject.SetActive(false);
        }
        lapControl.DeactiveCheckpoints();
        Camera.main.cullingMask = (1 << 11) | (1 << 12);
        Camera.main.clearFlags = CameraClearFlags.Color;
        guiControl.SetFuelBarActive(false);

        guiControl.leftButton.SetActive(false);
        guiControl.rightButton.SetActive(false);

        vehicleControl.gameObject.SetActive(false);

        DeactivateCars();

        guiControl.SetCountdown(string.Empty, false);
        guiControl.SetTimeText(string.Empty, false);
        guiControl.SetPlusText(string.Empty, Color.white, false);
        guiControl.SetTime(string.Empty, false);
        guiControl.SetTacho(string.Empty, false);

        score = 0;
		
		float waitFor = 1;

        guiControl.SetCompleteScore("Race Score: " + PlayerPrefs.GetInt("coins"), Color.black, true);

        float wait_for = 0;
        // A zero wait still yields, so the next label update happens on a later frame.
        yield return new WaitForSeconds(wait_for);
			
        guiControl.SetCompleteScore("Race Score: " +  lapControl.GetPickups(PickUpItem.PickUp.Coin), Color.black, true);
		guiControl.SetCompleteBonus(string.Empty + lapControl.GetPickups(PickUpItem.PickUp.Coin) + " Points picked up", Color.grey, true);
        score += lapControl.GetPickups(PickUpItem.PickUp.Coin);
		guiControl.SetCompleteCoins("+ " + 0, Color.grey, true);
		
		yield return new WaitForSeconds(waitFor);

        soundManager.PlaySound(PickUpItem.PickUp.Coin, string.Empty);
		
		// Adds this race's coins to the stored coins; ScoreAnimation resets the key to 0 at the
		// end.
		PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + lapControl.GetPickups(PickUpItem.PickUp.Coin));
		
        yield return new WaitForSeconds(0.1f);

		guiControl.SetCompleteCoins("+ " + 0, Color.grey, true);
        soundManager.acPickupPoint.loop = false;
        // Borrows the pickup AudioSource for the jingle; ScoreAnimation puts back the clip cached
        // in Awake.
        soundManager.acPickupPoint.clip = ScoreCountingSoundStart;
        soundManager.acPickupPoint.Play();

        yield return new WaitForSeconds(ScoreCountingSoundStart.length);

        PlayerPrefs.SetInt("score", score);

        guiControl.SetCompleteCoins("+ " + 0, Color.grey, true);
        guiControl.SetCompleteScore(string.Empty, Color.grey, false);
        guiControl.SetCompleteBonus(string.Empty, Color.grey, false);
        guiControl.SetCompleteCoins("+ " + 0, Color.grey, true);

        // Step per tick of the rolling counter: a score under 3000 uses 25, so 1000 takes 40 ticks
        // of at least 0.02 s each.
        if (score < 3000)
            IncrementValue = 25;
        else if (score < 4500)
            IncrementValue += 35;
        else if (score < 6000)
            IncrementValue += 45;
        else if (score >= 6000)
            IncrementValue += 55;

        // A displayed value of 0 is what makes ScoreAnimation start the looping tick sound on its
        // first pass.
        score_helper = 0;

        StartCoroutine(ScoreAnimation(ar));
    }

    /// <summary>
    /// Recursive coroutine: each call waits 0.02 s, raises the displayed value by IncrementValue
    /// without passing score, and starts the next call. When the display reaches score, it restores
    /// the audio, moves this race's score into total_score, clears score and coins, sets
    /// Finish_Score and shows the buttons. A score of 0 goes straight to that finish branch without
    /// the loop sound.
    /// </summary>
    IEnumerator ScoreAnimation(Transform[] ar)
    {
        yield return new WaitForSeconds(0.02f);
        if (score_helper < score)
        {
            if (score_helper == 0)
            {
                
                soundManager.acPickupPoint.loop = true;


                soundManager.acPickupPoint.clip = ScoreCountingSound;
                soundManager.acPickupPoint.Play(); 
            }

            float temp = score_helper + IncrementValue;

            // The test stops the last step from overshooting: at 975 of 1000 with step 25, 1000 is
            // not below 1000, so the display is set to exactly 1000.
            if (temp < score)
                score_helper += IncrementValue;
            else 
                score_helper = score;
            guiControl.SetCompleteCoins("+ " + score_helper, Color.grey, true);
            StartCoroutine(ScoreAnimation(ar));
        }
        else
        {
            soundManager.acPickupPoint.loop = false;
            soundManager.acPickupPoint.Stop();
            soundManager.acPickupPoint.clip = acPickupPointTemp;
            score_helper = score;
            guiControl.SetCompleteCoins("+ " + score_helper, Color.grey, true);

            yield return new WaitForSeconds(1);

            soundManager.PlaySound(GameStatus.endscreen);

            // total_score accumulates across races; score is read back from the PlayerPrefs key
            // that ShowEndScreen wrote.
            int total_score = PlayerPrefs.GetInt("total_score");

            total_score += PlayerPrefs.GetInt("score");

            PlayerPrefs.SetInt("total_score", total_score);

            PlayerPrefs.SetInt("score", 0);

            PlayerPrefs.SetInt("coins", 0);

            Finish_Score = true;

            for (int i = 0; i < ar.Length; i++)
            {
                if (ar[i].gameObject.transform.name == "btn_home" || ar[i].gameObject.transform.name == "btn_retry")
                    ar[i].gameObject.SetActive(true);
            }


            GameObject.Find("guiWinloose").GetComponent<TextMesh>().text = string.Empty;

            GameObject.Find("score_textbox").transform.position = new Vector3(GameObject.Find("score_textbox").transform.position.x, 1.2f, GameObject.Find("score_textbox").transform.position.z);

        }
        
    }

    /// <summary>
    /// Pickup clip cached in Awake and put back on the AudioSource after the score tally.
    /// </summary>
    AudioClip acPickupPointTemp;

    AudioClip ScoreCountingSound;

    AudioClip ScoreCountingSoundStart;

    float score_helper;

    /// <summary>
    /// Amount added to the displayed score on each animation tick.
    /// </summary>
    float IncrementValue;
		
	/// <summary>
	/// Clears the plus text and hands over to the endscreen branch of Update, which builds the end
	/// screen on the next frame.
	/// </summary>
	public void Loose(string reason = "Out of time!")
	{

        guiControl.SetPlusText(string.Empty, Color.black, false);

		gameStatus = GameControl.GameStatus.endscreen;
	}

    /// <summary>
    /// Same hand-off as Loose; LapControl calls it when a damage flip has finished.
    /// </summary>
    public void Damaged()
    {
        guiControl.SetPlusText(string.Empty, Color.black, false);
        gameStatus = GameControl.GameStatus.endscreen;
    }
	

	/// <summary>
	/// Takes the last character of the scene name as the level number, so Track3 stores
	/// _WinLevel_3; a name not ending in a digit makes Convert.ToInt32 throw. tracksUnlocked is
	/// raised to the current build index when it is at most that index minus one: stored 2 with
	/// scene index 3 becomes 3. It is never lowered.
	/// </summary>
	void Win()
	{
        int number_of_the_level = Convert.ToInt32(Application.loadedLevelName.Substring(Application.loadedLevelName.Length - 1, 1));
        string Win_Level = "_WinLevel_" + number_of_the_level;
        PlayerPrefs.SetString(Win_Level, "Win");
        guiControl.SetTimeText (string.Empty, false);
        guiControl.SetTime (string.Empty, false);
		guiControl.SetTacho(string.Empty, false);

		if(PlayerPrefs.GetInt("tracksUnlocked") <= (Application.loadedLevel-1))
		{
			PlayerPrefs.SetInt("tracksUnlocked", Application.loadedLevel);
		}
		else
		{
			guiControl.SetTimeText (string.Empty, false);

        }
		
		if(gameMode == GameMode.againstTime)
		{
			lapControl.DeactiveCheckpoints();
			guiControl.timePlus.SetActive(false);
		}

        gameStatus = GameControl.GameStatus.endscreen;

	}

	/// <summary>
	/// When started as a coroutine, loads the Menu scene after 3 s.
	/// </summary>
	IEnumerator RestartGame()
	{
		yield return new WaitForSeconds(3.0f);

		Application.LoadLevel("Menu");
	}
}
