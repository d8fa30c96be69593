/*
 * Runs the in-race pause dialog. Awake looks up the dialog objects and gameplay components and
 * hides the dialog. While GameControl reports race status, Update keeps the Pause button visible
 * and passes a tap on Android, or a click in the macOS editor, to updateTouch. That method
 * raycasts through the GUIControl3DText camera. Pause toggles the dialog, car control, car audio,
 * rigidbody freeze, fuel indicator, ground reset collider, GameControl and every AI object; Yes
 * loads Menu, and No forces them all back to running.
 */
using UnityEngine;

public class QuitMessages : MonoBehaviour 
{
	public static GameObject Pause;
	private GameObject Yes;
	private GameObject No;
	private GameObject Mess;
	private GameObject GroundCollider;
	/// <summary>
	/// GameController and _GameControler both hold the GameControl component found on the same
	/// object.
	/// </summary>
	private GameControl GameController;
    private GameObject[] ai;
	private GameObject Car_Controll;
	private GameObject secondsleft;
	private FuelIndicator FuelIndicator;
	private GameControl _GameControler;

	
	
	
	void Awake () {
		Pause = GameObject.Find("Pause");
		Yes = GameObject.Find("Yes");
		Pause.SetActive(false);
		Yes.SetActive(false);

	    No = GameObject.Find("No");
		No.SetActive(false);
		Mess = GameObject.Find("Messages_Quit");
		Mess.SetActive(false);
		GroundCollider = GameObject.Find("TerrainResetCollider");
		Car_Controll  = GameObject.Find("Car_RapidUnity");
		GameController = GameObject.Find("GameControl").GetComponent<GameControl>();
		ai = GameObject.FindGameObjectsWithTag("AI");
		secondsleft = GameObject.Find("secondsleft");
		FuelIndicator = GameObject.Find("FuelIndicator").GetComponent<FuelIndicator>();
		_GameControler = GameObject.Find("GameControl").GetComponent<GameControl>();
	}
	
	private void PauseFun()
	{
		// Each part is flipped from its current state, so a second Pause press undoes the first;
		// No instead sets each part explicitly.
		Yes.SetActive(!Yes.activeInHierarchy);
		No.SetActive(!No.activeInHierarchy);
		Mess.SetActive(!Mess.activeInHierarchy);
		Car_Controll.GetComponent<VehicleControl>().enabled = !Car_Controll.GetComponent<VehicleControl>().enabled;
		Car_Controll.audio.mute = !Car_Controll.audio.mute;
		// Freezing every rigidbody constraint holds the car still while its VehicleControl is off.
		if(Car_Controll.GetComponent<VehicleControl>().enabled)
		{
			Car_Controll.rigidbody.constraints = RigidbodyConstraints.None;
		}
		else
		{
			Car_Controll.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		}
		FuelIndicator.enabled = !FuelIndicator.enabled;
		GroundCollider.SetActive(!GroundCollider.activeInHierarchy);
		GameController.enabled = !GameController.enabled;
		foreach (GameObject go in ai)
		{
			go.SetActive(!go.activeInHierarchy);
		}
	}
	private void updateTouch(Vector2 pos){
		Ray ray = GameObject.Find("GUIControl3DText").camera.ScreenPointToRay (pos);
		RaycastHit hit;
		
		if (Physics.Raycast (ray, out hit)) {
			// The name checks are separate ifs on the hit object's name.
			if((hit.collider.gameObject).name == "Pause")
			{
				PauseFun();
			}
			if((hit.collider.gameObject).name == "Yes")
			{
				Application.LoadLevel("Menu");
			}
			if((hit.collider.gameObject).name == "No")
			{
				Yes.SetActive(false);
				No.SetActive(false);
				Mess.SetActive(false);
				Car_Controll.GetComponent<VehicleControl>().enabled = true;
				Car_Controll.rigidbody.constraints = RigidbodyConstraints.None;
				Car_Controll.audio.mute = false;
				FuelIndicator.enabled = true;
				GroundCollider.SetActive(true);
				GameController.enabled = true;
				foreach (GameObject go in ai)
				{
					go.SetActive(true);
				}
			}
		}
	}
	
	private void Update()
	{
		// Nothing below runs outside race status, including showing the Pause button.
		if (_GameControler.gameStatus != GameControl.GameStatus.race)
			return;
				
		if (!Pause.activeInHierarchy)
		{
			Pause.SetActive(true);
		}
		// No other platform gets input handling here.
		if(Application.platform == RuntimePlatform.Android){
			if( Input.touches.Length > 0 )
			{
				if(Input.touches[0].phase == TouchPhase.Began)
				{
				    updateTouch(Input.touches[0].position);
				}			 
			}
			
		}
		else if (Application.platform == RuntimePlatform.OSXEditor)
		{
 
			if (Input.GetMouseButtonDown(0))
			{
				updateTouch(Input.mousePosition);
		
			}
		}
	}

}
