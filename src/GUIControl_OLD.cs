/*
 * Drives a racing HUD built from TextMesh objects. Start caps the frame rate at 30 and looks up
 * the VehicleControl and the FuelIndicator in the scene. Each setter activates or hides one HUD
 * object and writes its TextMesh text, and its color too for the colored labels; the completion
 * labels first set an ordering value. SetupGUI, when run, loads touch buttons from Resources for
 * any that are not assigned, scales their GUITexture insets and places them in viewport
 * coordinates.
 */
using UnityEngine;
using System.Collections;

public class GUIControl_OLD : MonoBehaviour {

	public enum speedUnit { mph, kmh };
	
	/// <summary>
	/// Written by SetTouchInput and returned by GeTTouchInput; 0 until first set.
	/// </summary>
	private float buttonTouchInput;

	/// <summary>
	/// Filled by SetupGUI and used to scale the button insets.
	/// </summary>
	private Vector3 scaleFactor;
	
	public GameObject tacho;
	public GameObject laps;
	public GameObject time;
	public GameObject winloose;
	public GameObject timeText;
	public GameObject timeTotal;
	public GameObject timePlus;
	public GameObject countdown;
	public GameObject pickupOfftrack;
	public GameObject completeBonus;
	public GameObject completeCoins;
	public GameObject completeScore;
	
	public GameObject leftButtonPrefab;
	public GameObject rightButtonPrefab;
	public GameObject leftButton;
	public GameObject rightButton;
	
	VehicleControl vehicleControl;
	FuelIndicator fuelIndicator;
	
	/// <summary>
	/// Fraction of the viewport height used as the buttons' bottom margin, so 0.1 places them a
	/// tenth of the way up.
	/// </summary>
	public float buttonsBottomMarginInPercent = 0.1f;
	
	
	public string speedText = "Speed: ";
	public string lapText = "Laps: ";
	
	void Start () {
	
		// This target applies to the whole application, not only this HUD.
		Application.targetFrameRate = 30;
		vehicleControl = FindObjectOfType<VehicleControl>();
		fuelIndicator = FindObjectOfType<FuelIndicator>();
	}
	

	void SetupGUI() {
		// For a camera that fills the screen, the far corner maps to viewport (1, 1), giving scale
		// factors of 1 and 1; scaleFactor.y is the x ratio divided by the y ratio.
		Vector3 gui_scale_factor = Camera.main.ScreenToViewportPoint(new Vector3(Screen.width, Screen.height, 0));
		scaleFactor.x = gui_scale_factor.x;
		scaleFactor.y = gui_scale_factor.x / gui_scale_factor.y;

		// A button is built only when none is assigned, and a prefab named buttonLeft must exist
		// in Resources. The inset keeps its origin at 0,0, with its width scaled by scaleFactor.x
		// and its height by scaleFactor.y.
		if(leftButton == null) {
			leftButtonPrefab = Resources.Load("buttonLeft") as GameObject;
			leftButton = Instantiate(leftButtonPrefab, Vector3.zero, leftButtonPrefab.transform.localRotation) as GameObject; 
			leftButton.guiTexture.pixelInset = new Rect(0,0, leftButton.guiTexture.pixelInset.width * scaleFactor.x, leftButton.guiTexture.pixelInset.height * scaleFactor.y);

			// GUITexture positions are in viewport units, so x 0 is the left edge and y is the
			// margin fraction of the viewport height.
			Vector3 leftButtonPos = new Vector3(0.0f, gui_scale_factor.y * buttonsBottomMarginInPercent, 0.1f); 
			leftButton.transform.position = leftButtonPos;  
		}

		if(rightButton == null) {
			rightButtonPrefab = Resources.Load("buttonRight") as GameObject; 
			rightButton = Instantiate(rightButtonPrefab, Vector3.zero, rightButtonPrefab.transform.localRotation) as GameObject; 
			rightButton.guiTexture.pixelInset = new Rect(0,0, rightButton.guiTexture.pixelInset.width * scaleFactor.x, rightButton.guiTexture.pixelInset.height * scaleFactor.y);

			// Converts the scaled pixel width into viewport units and subtracts it from the right
			// edge, so the button ends at the screen's right side: a button 0.2 wide at full width
			// starts at x 0.8.
			float buttonsHorizontalBottomMargin = Camera.main.ScreenToViewportPoint(new Vector3(rightButton.guiTexture.pixelInset.width,0,0)).x;
			Vector3 rightButtonPos = new Vector3(gui_scale_factor.x - buttonsHorizontalBottomMargin, gui_scale_factor.y * buttonsBottomMarginInPercent, 0.1f); 
			rightButton.transform.position = rightButtonPos;  
		}

	}
	
	public void SetTouchInput(float input) {
		buttonTouchInput = input;
	}
	
	public float GeTTouchInput() {
		return buttonTouchInput;
	}
	
	/// <summary>
	/// Writes only the text, so the countdown keeps whatever color its TextMesh already has.
	/// </summary>
	public void SetCountdown(string text, bool setActive = false)
	{
		countdown.SetActive(setActive);
		countdown.GetComponent<TextMesh>().text = text;
		
	}
	
	public void SetPickupAndOfftrack(string text, Color color, bool setActive = false)
	{
		pickupOfftrack.SetActive(setActive);
		pickupOfftrack.GetComponent<TextMesh>().text = text;
		pickupOfftrack.GetComponent<TextMesh>().color = color;
		
	}
	public void SetTacho(string text, bool setActive = false)
	{
		tacho.SetActive(setActive);
		tacho.GetComponent<TextMesh>().text = text;
	}
	
	public void SetLaps(string text, bool setActive = false)
	{
		laps.SetActive(setActive);
		laps.GetComponent<TextMesh>().text = text;
	}
	
	public void SetTime(string text, bool setActive = false )
	{
		time.SetActive(setActive);
		time.GetComponent<TextMesh>().text = text;
	}
	
	public void SetWinLoose(string text = "", bool setActive = false)
	{
		winloose.SetActive(setActive);
		winloose.GetComponent<TextMesh>().text = text;
	}
	public void SetTimeText(string text, bool setActive = false)
	{
		timeText.SetActive(setActive);
		timeText.GetComponent<TextMesh>().text = text;
	}
	
	public void SetTimeTotal(string text, bool setActive = false)
	{
		timeTotal.SetActive(setActive);
		timeTotal.GetComponent<TextMesh>().text = text;
	}
	
	/// <summary>
	/// Run with StartCoroutine. The text and color are written before the object is activated, and
	/// after showFor seconds the label is hidden regardless of setActive.
	/// </summary>
	public IEnumerator SetPlusText(string text, Color color, int showFor,  bool setActive = false)
	{	
		timePlus.GetComponent<TextMesh>().text = text;
		timePlus.GetComponent<TextMesh>().color = color;
		timePlus.SetActive(setActive);
		yield return new  WaitForSeconds(showFor);
		timePlus.SetActive(false);
	}
	
	public void SetPlusText(string text, Color color, bool setActive = false)
	{
		timePlus.SetActive(setActive);
		timePlus.GetComponent<TextMesh>().text = text;
		timePlus.GetComponent<TextMesh>().color = color;
		
	}
	
	public void SetFuelIndicator()
	{
		if (fuelIndicator != null)
		{
			// Adds a fixed 25 to the fuel bar; does nothing if no FuelIndicator was found in
			// Start.
			fuelIndicator.AddValueToBar(25.0f);
		}
	}
	
	public void FuelBarEnabled(bool enabled)
	{
		if (fuelIndicator != null)
		{
			fuelIndicator.DrawBarEnabled(enabled);
		}
	}
	
	public void SetFuelBarActive(bool active)
	{
		// There is no null check here, so this needs the FuelIndicator found in Start.
		fuelIndicator.gameObject.SetActive(active);
	}	
	
	public void SetCompleteBonus(string text, Color color, bool setActive = false)
	{
		// Sets orderInLayer to 5 before the label is shown; the object must carry a
		// GUI3DTextOrderInLayer or this throws.
		completeBonus.GetComponent<GUI3DTextOrderInLayer>().orderInLayer = 5;
		completeBonus.SetActive(setActive);
		completeBonus.GetComponent<TextMesh>().text = text;
		completeBonus.GetComponent<TextMesh>().color = color;
	}
	
	public void SetCompleteCoins(string text, Color color, bool setActive = false)
	{
		completeCoins.GetComponent<GUI3DTextOrderInLayer>().orderInLayer = 5;
		completeCoins.SetActive(setActive);
		completeCoins.GetComponent<TextMesh>().text = text;
		completeCoins.GetComponent<TextMesh>().color = color;
		
	}
	
	public void SetCompleteScore(string text, Color color, bool setActive = false)
	{
		completeScore.GetComponent<GUI3DTextOrderInLayer>().orderInLayer = 5;
		completeScore.SetActive(setActive);
		completeScore.GetComponent<TextMesh>().text = text;
		completeScore.GetComponent<TextMesh>().color = color;
		
	}
    
}
