/*
 * Each menu button carries a ButtonType that MenuControl's click handler switches on. In Start,
 * each instance subscribes OnMove to MenuControl.OnMoveEvent and refreshes itself. SetNavButtons
 * writes the current map's price into the shared Price text and the static Cur_Price, then shows
 * or hides this button by type: arrows by whether a neighbouring map exists, start by the map's
 * unlock key, and purchase by whether the saved score covers a non-zero price.
 */
using UnityEngine;

public class NavButton : MonoBehaviour {
	public enum ButtonType{
		start,
		rate,
		mapMoveLeft,
		mapMoveRight,
		none, 
		info,
		Purchase,
		Love,
		NeedWork,
		MaybeLater,
		MoreGames,
		Yes,
		No
	}
	public ButtonType buttonType = ButtonType.none;
	
	public GameObject chooseTrack;
	
	public GameObject rate;
	public GameObject map;
	public Sprite raceTexturePushed;
	public Sprite raceTexture;
	private MenuControl menuControl;
	private GameObject Price;
	private int[] price_ar;
	public static int Cur_Price;
	public bool FirstTime = false;
	
	void Awake(){
		 Price = GameObject.Find("Price");
		
		
		string LevelWin = "_WinLevel_0";
		// Map 0 is marked unlocked on every Awake, so the first track can always be started.
		PlayerPrefs.SetString(LevelWin, "Win");
		
		// Prices indexed by map number; entry 0 is zero, which keeps the Purchase button hidden on
		// the first map. It needs at least as many entries as MenuControl.maps.
		price_ar = new int[] { 0, 120000, 140000, 150000, 170000, 180000, 200000 };
	}
	void Start () {
		menuControl = FindObjectOfType<MenuControl>();
		if (FirstTime == false)
		{
			menuControl.OnMoveEvent += OnMove;
			FirstTime = true;
		}
		SetNavButtons();
	}
	
	void OnDestroy(){
	}
	
	public void OnMove(){
		SetNavButtons();
	}
	
	public void SetThisActive(bool active){
		GetComponent<Renderer>().enabled = active;
		GetComponent<Collider>().enabled = active;
	}
	
	public void SetNavButtons(){
		
		// Every button instance runs this, so each rewrites the static and the label with the same
		// value.
		Cur_Price = price_ar[menuControl.GetCurrentMap()];
		Price.GetComponent<TextMesh>().text = "" +  price_ar[menuControl.GetCurrentMap()];
		
		if(buttonType == ButtonType.mapMoveLeft){
			if(menuControl.GetCurrentMap() < menuControl.maps.Length - 1){
				GetComponent<Renderer>().enabled = true;
				GetComponent<Collider>().enabled = true;
			}else{
				GetComponent<Renderer>().enabled = false;
				GetComponent<Collider>().enabled = false;
			}
		}
		if(buttonType == ButtonType.mapMoveRight){
			if(menuControl.GetCurrentMap() > 0){
				GetComponent<Renderer>().enabled = true;
				GetComponent<Collider>().enabled = true;
			}else{
				GetComponent<Renderer>().enabled = false;
				GetComponent<Collider>().enabled = false;
			}
		}
		if(buttonType == ButtonType.start){
			string LevelWin = "_WinLevel_" + menuControl.GetCurrentMap();
			if(PlayerPrefs.GetString(LevelWin) == "Win")
			{
			GetComponent<Renderer>().enabled = true;
			GetComponent<Collider>().enabled = true;
			}
			else
			{
				GetComponent<Renderer>().enabled = false;
			    GetComponent<Collider>().enabled = false;
			}
		}
		if(buttonType == ButtonType.Purchase)
		{
			gameObject.GetComponent<BoxCollider>().size = new Vector3 (9, 2, 1);
			// This local hides the static field of the same name; both hold the current map's
			// price.
			int Cur_Price = price_ar[menuControl.GetCurrentMap()];
			int total_score = PlayerPrefs.GetInt ("total_score");
			if(Cur_Price > 0 && total_score >= Cur_Price)
			{
				GetComponent<Renderer>().enabled = true;
				GetComponent<Collider>().enabled = true;
			}
			else
			{
				GetComponent<Renderer>().enabled = false;
			    GetComponent<Collider>().enabled = false;
			}
		}
		
	}
	
	public void SetTexture(bool setEnabled){
		if(setEnabled){
			gameObject.GetComponent<SpriteRenderer>().sprite = raceTexturePushed;
		}else{
			gameObject.GetComponent<SpriteRenderer>().sprite = raceTexture;
		}
	}
}
