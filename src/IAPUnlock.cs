/*
 * Shows or hides the locked overlay, purchase button and price for the map selected in the menu,
 * depending on whether that map's win key is stored as Win. It updates on MenuControl's move
 * event, and every frame it also keeps the overlay matched to whether the purchase button is
 * active.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPUnlock : MonoBehaviour
{
		
	private NavButton[] navButtons;
	public MenuControl menuControl;
	public IAPUnlockControl iapControl;
	public GameObject gui;
	public GameObject locked;
	
	private GameObject Purchase;

	Ray ray;
	RaycastHit hit;
	private GameObject price;
	private GameObject priceimage;

	void Awake () {
		price = GameObject.Find ("Price");
		priceimage = GameObject.Find ("PriceImage");
		Purchase = GameObject.Find ("Purchase");
		
		// Every wake resets the stored unlocked-track count to 0; EndscreenButton compares the
		// current track against this count.
		PlayerPrefs.SetInt("tracksUnlocked", 0);

		if (iapControl != null){
			iapControl = FindObjectOfType<IAPUnlockControl>();
		}
	
	}
	// Use this for initialization
	void Start () {
		navButtons = FindObjectsOfType<NavButton>();

		menuControl = FindObjectOfType<MenuControl>();
		menuControl.OnMoveEvent += HandleOnMoveEvent;
	}
	
	void OnDestroy () {
		if (iapControl != null){
			menuControl.OnMoveEvent -= HandleOnMoveEvent;
		}
	}
	
	void HandleOnMoveEvent () {
		
		string lastLevelString = "_WinLevel_" + menuControl.GetCurrentMap();
		
		if (PlayerPrefs.GetString(lastLevelString) == "Win"){
			locked.SetActive(false);
		}else{
			locked.SetActive(true);
		}
		// The purchase button and both price objects follow the overlay state just set above.
		Purchase.SetActive (locked.activeInHierarchy);

		price.SetActive (locked.activeInHierarchy);
		priceimage.SetActive (locked.activeInHierarchy);
	}
	
	void ResetNavButtons () {
		NavButton[] navButtonArr = FindObjectsOfType<NavButton>();
		foreach (NavButton nb in navButtonArr) {
			nb.SetNavButtons();
		}
	}
		
	// Update is called once per frame
	void Update () {
		if (Purchase.activeInHierarchy){
			locked.SetActive(true);
		
		}else{
			locked.SetActive(false);
		}
	}
}
