/*
 * Drives the track-selection menu. Start shows the saved total score, and a click is raycast from
 * the main camera and dispatched on the NavButton's type to rating, purchase, info, quit or
 * race-start actions. Arrow buttons set moveLeft or moveRight, and FixedUpdate slides the maps
 * between three anchors, changes currentMap and raises OnMoveEvent, which each NavButton uses to
 * refresh its price and visibility. Unlocks and the score are kept in PlayerPrefs under
 * "_WinLevel_" plus the map index and under "total_score". Starting a race shows the LoadingScreen
 * and loads the scene Track plus the one-based map number.
 */
using UnityEngine;
using System.Collections;
using System;

public class MenuControl : MonoBehaviour {
	public GameObject[] maps;
	public GameObject[] mapsPos;
	/// <summary>
	/// Index into maps of the map at the centre anchor mapsPos[1]; Start resets it to 0.
	/// </summary>
	public int currentMap;
	/// <summary>
	/// Cleared while a slide runs and set when it ends; it is exposed through IsMenuControlEnabled.
	/// </summary>
	public bool menuControlButtonsEnabled = false;
	
	public bool moveLeft = false;
	public bool moveRight = false;
	/// <summary>
	/// Raised after each finished slide without a null check, so a subscriber (NavButton.Start adds
	/// one) must exist before any slide ends.
	/// </summary>
	public event OnMoveListener OnMoveEvent;
	public NavButton[] navButtons;
	public GameObject menuGui;
	/// <summary>
	/// Set by the first start press so that later presses do not launch a second StartGame
	/// coroutine.
	/// </summary>
	private bool raceStarted = false;
	
	public LoadingScreen loadingScreen;
	
	public GameObject RateMes;
	private GameObject[] Buttons_Hide;
	public GameObject NeedWorksMes;
	GameObject race1;
	GameObject Purchase;
	public bool ISReset = false;
	public GameObject Quit_Message;
	private GameObject sounds;
	private GameObject sound_BG;
	private GameObject PriceImage;
	private GameObject Price_text;
	private Ray ray;
	private RaycastHit hit ;
	void Start () {
		GameObject Score = GameObject.Find("Score");
		Price_text = GameObject.Find("Price");
		PriceImage = GameObject.Find("PriceImage");
		GameObject ScoreImage = GameObject.Find("ScoreImage");
		
		// Background music is created only when no object named BG exists, so an object carried
		// over with DontDestroyOnLoad is not duplicated.
		if (!GameObject.Find("BG"))
		{
			GameObject bg_music = (GameObject) Instantiate(Resources.Load("BG"), Vector3.zero, Quaternion.identity);
			bg_music.name ="BG";
		}
		if (ISReset)
		{
			// ISReset deletes every PlayerPrefs key, including score and unlocks, before the reads
			// below.
			PlayerPrefs.DeleteAll();
		}
		Buttons_Hide = GameObject.FindGameObjectsWithTag("Hide");
		Purchase = GameObject.Find("Purchase");
		race1 = GameObject.Find("race1");
		loadingScreen = FindObjectOfType<LoadingScreen>();
		currentMap = 0;
		navButtons = FindObjectsOfType<NavButton>();
		int total_score = PlayerPrefs.GetInt ("total_score");
		Score.GetComponent<TextMesh>().text = "" + total_score;
		// The score is placed 1.4 units left of ScoreImage and vertically at its centre plus half
		// its height, minus the font size and 0.26; the font size read here is the scene value,
		// because size 40 is set only afterwards.
		Score.transform.position = new Vector3(ScoreImage.transform.position.x - 1.4f, ScoreImage.transform.position.y - Score.GetComponent<TextMesh>().fontSize-0.26f + ScoreImage.GetComponent<SpriteRenderer>().bounds.size.y/2, 0);
		// The price text also uses Score's font size, and sits right of PriceImage by two thirds
		// of the image width.
		Price_text.transform.position = new Vector3(PriceImage.transform.position.x + (PriceImage.GetComponent<SpriteRenderer>().bounds.size.x) /1.5f, PriceImage.transform.position.y - (Score.GetComponent<TextMesh>().fontSize)-0.32f + PriceImage.GetComponent<SpriteRenderer>().bounds.size.y/2, 0);
		Price_text.GetComponent<TextMesh>().fontSize = 40;
		Score.GetComponent<TextMesh>().fontSize = 40;
		RateMes.SetActive(false);
		NeedWorksMes.SetActive(false);

		Quit_Message = GameObject.Find("Quit Message");
		Quit_Message.SetActive(false);
		sounds = GameObject.Find("SoundMain");
		
		// Doubled orthographic size gives the view height and the aspect ratio gives the width;
		// each axis is divided by its fit factor, so 0.9 and 0.88 make the background slightly
		// larger than the view.
		ResizeSpriteToScreen(GameObject.Find("Background"), Camera.main, 0.9f, 0.88f);
		Price_text.SetActive(false);
		PriceImage.SetActive(false);
	}
		
	void ResizeSpriteToScreen(GameObject theSprite, Camera theCamera, float fitToScreenWidth, float fitToScreenHeight) {
	    SpriteRenderer sr = theSprite.GetComponent<SpriteRenderer>();
	    theSprite.transform.localScale = new Vector3(1,1,1);

	    float width = sr.sprite.bounds.size.x;
	    float height = sr.sprite.bounds.size.y;

	    float worldScreenHeight = (float)(theCamera.orthographicSize * 2.0);
	    float worldScreenWidth = (float)(worldScreenHeight / Screen.height * Screen.width);

	    if (fitToScreenWidth != 0) {
	        Vector2 wantedV2 = new Vector2(worldScreenWidth / width / fitToScreenWidth, theSprite.transform.localScale.y);
	        theSprite.transform.localScale = wantedV2;
	    }
	    if (fitToScreenHeight != 0) {
	        Vector2 wantedV2 = new Vector2(theSprite.transform.localScale.x, worldScreenHeight / height / fitToScreenHeight);
	        theSprite.transform.localScale = wantedV2;
	    }
	}	
	public bool IsMenuControlEnabled(){
		return menuControlButtonsEnabled;
	}
	void FixedUpdate () {
		// Brings in the previous map: the current map slides toward the right anchor mapsPos[2]
		// while map currentMap - 1 slides to the centre. MoveRight sets this flag only when
		// currentMap > 0, which keeps the index in range.
		if (moveRight){
			menuControlButtonsEnabled = false;
			
			// In FixedUpdate, Time.deltaTime is the fixed step, so at 0.02 s each step covers 30%
			// of the remaining gap and the 0.1 threshold ends the slide.
			maps[currentMap].transform.position = Vector3.Lerp(maps[currentMap].transform.position, mapsPos[2].transform.position, 15.0f * Time.deltaTime);
			maps[currentMap - 1].transform.position = Vector3.Lerp(maps[currentMap - 1].transform.position, mapsPos[1].transform.position, 15.0f * Time.deltaTime);
			// Only the incoming map is snapped onto its anchor; the outgoing map stays where its
			// last lerp left it.
			if(Vector3.Distance(maps[currentMap - 1].transform.position, mapsPos[1].transform.position) < 0.1f){
				maps[currentMap - 1].transform.position = mapsPos[1].transform.position;
				moveRight = false;
				currentMap--;
				OnMoveEvent();
				menuControlButtonsEnabled = true;
			}
		}
		// Mirrors moveRight: the current map goes to the left anchor mapsPos[0] and map currentMap
		// + 1 comes to the centre. MoveLeft guards currentMap < maps.Length - 1.
		if (moveLeft){
			menuControlButtonsEnabled = false;
			maps[currentMap].transform.position = Vector3.Lerp(maps[currentMap].transform.position, mapsPos[0].transform.position, 15.0f * Time.deltaTime);
			maps[currentMap + 1].transform.position = Vector3.Lerp(maps[currentMap + 1].transform.position, mapsPos[1].transform.position, 15.0f * Time.deltaTime);
			
			if(Vector3.Distance(maps[currentMap + 1].transform.position, mapsPos[1].transform.position) < 0.1f){
				maps[currentMap + 1].transform.position = mapsPos[1].transform.position;
				moveLeft = false;
				currentMap++;
				OnMoveEvent();
				menuControlButtonsEnabled = true;
			}

		}

	}
	void Update () {
		// Escape toggles the quit dialog and sets every Hide-tagged object to the opposite state,
		// so those objects are hidden exactly while the dialog shows.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Quit_Message.SetActive(!Quit_Message.activeInHierarchy);
			if(Quit_Message.activeInHierarchy){
				
				foreach (GameObject but in Buttons_Hide)
				{
					but.SetActive(false);
				}
			}
			else{
				foreach (GameObject but in Buttons_Hide)
				{
					but.SetActive(true);
				}
			}
		}
		if (Input.GetMouseButtonDown(0))
		{
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			
			// Physics.Raycast hits only 3D colliders, so a button whose collider SetNavButtons
			// disabled cannot be clicked.
			if (Physics.Raycast (ray, out hit))
			{
				if (hit.collider.gameObject.GetComponent<NavButton>() != null)
				{
					NavButton.ButtonType state = hit.collider.gameObject.GetComponent<NavButton>().buttonType;
					switch(state)
					{
					case NavButton.ButtonType.none:
						Debug.Log("Set Navbutton Type in Inspector!");
						break;
					
					case NavButton.ButtonType.start:
						// Hide-tagged objects other than the one named "Buttons" are hidden and
						// the menu music stops before the race coroutine starts.
						if(raceStarted == false)
						{
							foreach (GameObject but in Buttons_Hide)
							{
								if (but.name == "Buttons")
								{
									continue;
								}
								but.SetActive(false);
							}
							GameObject.Find("BG").audio.Stop();
							raceStarted = true;
							StartCoroutine(StartGame(hit.collider.gameObject));
						}
						break;
						
					case NavButton.ButtonType.mapMoveLeft:
						// Stopping before playing restarts the click sound from the beginning even
						// while it is still playing.
						sounds.audio.Stop();
						sounds.audio.Play();
						menuGui.SetActive(false);
						MoveLeft();
						break;
						
					case NavButton.ButtonType.mapMoveRight:	
						sounds.audio.Stop();
						sounds.audio.Play();
						MoveRight();
						menuGui.SetActive(false);
						break;
					case NavButton.ButtonType.rate:	
						sounds.audio.Stop();
						sounds.audio.Play();
						RateMes.SetActive(true);
						foreach (GameObject but in Buttons_Hide)
						{
							but.SetActive(false);
						}
						break;
					case NavButton.ButtonType.Love:
						sounds.audio.Stop();
						sounds.audio.Play();
						Application.OpenURL("market://details?id=com.yourcompany.gamename");
						RateMes.SetActive(false);
						foreach (GameObject but in Buttons_Hide)
						{
							but.SetActive(true);
						}
						// The key is "_WinLevel_" plus the index, for example "_WinLevel_2"; the
						// value "Win" marks the map unlocked, so the price label shows only for
						// locked maps.
						string LevelWin = "_WinLevel_" + GetCurrentMap();
						if(PlayerPrefs.GetString(LevelWin) == "Win")
						{
							Price_text.SetActive(false);
							PriceImage.SetActive(false);
						}
						else
						{
							Price_text.SetActive(true);
							PriceImage.SetActive(true);
						}
						break;
					case NavButton.ButtonType.NeedWork:
						sounds.audio.Stop();
						sounds.audio.Play();
						RateMes.SetActive(false);
						foreach (GameObject but in Buttons_Hide)
						{
							but.SetActive(false);
						}
						LevelWin = "_WinLevel_" + GetCurrentMap();
						NeedWorksMes.SetActive(true);
						// Deactivate receives the current map's unlock key.
						NeedWorksMes.GetComponent<Deactivate>().DeactivateCaller(LevelWin);
						break;
					case NavButton.ButtonType.MaybeLater:
						sounds.audio.Stop();
						sounds.audio.Play();
						RateMes.SetActive(false);
						foreach (GameObject but in Buttons_Hide)
						{
							but.SetActive(true);
						}
						LevelWin = "_WinLevel_" + GetCurrentMap();
						if(PlayerPrefs.GetString(LevelWin) == "Win")
						{
							Price_text.SetActive(false);
							PriceImage.SetActive(false);
						}
						else
						{
							Price_text.SetActive(true);
							PriceImage.SetActive(true);
						}
						break;
					case NavButton.ButtonType.info:
						sounds.audio.Stop();
						sounds.audio.Play();
						// SoundMain and BG survive the Info scene load; the BG check in Start
						// prevents a duplicate when the menu loads again.
						DontDestroyOnLoad(GameObject.Find("SoundMain"));
						DontDestroyOnLoad(GameObject.Find("BG"));
						
						
						sounds.audio.Stop();
						sounds.audio.Play();
						Application.LoadLevel("Info");
						break;
						
					case NavButton.ButtonType.MoreGames:
						sounds.audio.Stop();
						sounds.audio.Play();
						break;
						
					case NavButton.ButtonType.Purchase:
						sounds.audio.Stop();
						sounds.audio.Play();
						
						// Buying reveals race1, subtracts NavButton.Cur_Price (the current map's
						// price written by SetNavButtons) from the saved score, and marks the
						// map's key "Win". For example, 150000 minus the 120000 price of map 1
						// leaves 30000.
						race1.renderer.enabled = true;
						race1.collider.enabled = true;
						
						Purchase.SetActive(false);
						
						int Score_Game = PlayerPrefs.GetInt ("total_score");
						
						Score_Game -= NavButton.Cur_Price;
						
						PlayerPrefs.SetInt("total_score", Score_Game);
						
						int CurrMap = GetCurrentMap();
						
						string LevelWin_ = "_WinLevel_" + CurrMap;
						
						PlayerPrefs.SetString(LevelWin_, "Win");
						
						GameObject.Find("Score").GetComponent<TextMesh>().text = "" + Score_Game;
						Price_text.SetActive(false);
						PriceImage.SetActive(false);
						break;
						
					case NavButton.ButtonType.Yes:
						sounds.audio.Stop();
						sounds.audio.Play();
						Application.Quit();
						break;
						
					case NavButton.ButtonType.No:
						
						sounds.audio.Stop();
						sounds.audio.Play();
						Quit_Message.SetActive(false);
						
						foreach (GameObject but in Buttons_Hide)
						{
							but.SetActive(true);
						}
						break;
					}
				}
			}
		}
	}
	/// <summary>
	/// The pushed sprite and click sound play, and the scene name is fixed before the waits (map 0
	/// loads Track1). The short pause lets the pushed sprite show, then the loading screen stays up
	/// for 2 seconds before the load.
	/// </summary>
	IEnumerator StartGame(GameObject button){
		button.GetComponent<NavButton>().SetTexture(true);
		button.audio.Play();
		string newLevel = "Track" + (GetCurrentMap() + 1);
		yield return new WaitForSeconds(0.05f);
		
		loadingScreen.ShowLoadingScreen();
		
		yield return new WaitForSeconds(2f);
		
		Application.LoadLevel(newLevel);
	}
	public void MoveRight(){
		if (currentMap > 0){
			moveRight = true;
		}
	}
	public void MoveLeft(){
		if (currentMap < maps.Length -1){
			moveLeft = true;
		}
	}
	public int GetCurrentMap(){
		return currentMap;
	}
	public delegate void OnMoveListener();
}
