/*
 * Positions and updates a racing HUD. Awake finds the CarDamage object, the VehicleControl and the
 * FuelIndicator. When usedUI is textmesh, it lays out world-space sprites and text meshes against
 * the second camera's view, and it then converts the Countdown object from a text mesh to a
 * sprite. Every text setter goes through SetUIText, which shows or hides the target and then
 * writes Text or TextMesh content according to usedUI; in textmesh mode the countdown is drawn by
 * loading sprites instead. Touch input is stored here for other code to read back, and fuel calls
 * are forwarded to the FuelIndicator.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GUIControl : MonoBehaviour {
	public enum speedUnit { mph, kmh };
	public enum UsedUI { textmesh, newUI };


	/// <summary>
	/// Set in the Inspector and read in Awake and in SetUIText; SetupGUI runs only from Awake, so
	/// changing this later leaves the layout as it was.
	/// </summary>
	public UsedUI usedUI;


	/// <summary>
	/// Last value passed to SetTouchInput; stays 0 until the first call.
	/// </summary>
	private float buttonTouchInput;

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
	/// Found by name in Awake; SetupGUI dereferences it whenever a FuelIndicator exists, so the
	/// scene must contain it then.
	/// </summary>
	GameObject CarDamage;

	public float buttonsBottomMarginInPercent = 0.1f;

	public string speedText = "Speed: ";
	public string lapText = "Laps: ";

	/// <summary>
	/// The scene object named Countdown, which Awake gives a SpriteRenderer; SetUIText puts the
	/// countdown sprites on it.
	/// </summary>
	GameObject CountDown_obj;

	private void Awake()
	{
		CarDamage = GameObject.Find("CarDamage");

		vehicleControl = FindObjectOfType<VehicleControl>();
		fuelIndicator = FindObjectOfType<FuelIndicator>();

		if (usedUI == UsedUI.textmesh)
			SetupGUI();

		CountDown_obj = GameObject.Find("Countdown");
		// DestroyImmediate is used because Destroy waits until the end of the frame, and Unity
		// will not add a SpriteRenderer while the MeshRenderer, another Renderer, is still
		// attached. An object named Countdown must exist or these calls throw.
		DestroyImmediate(CountDown_obj.GetComponent<TextMesh>());
		DestroyImmediate(CountDown_obj.GetComponent<MeshRenderer>());
		CountDown_obj.AddComponent<SpriteRenderer>();
	}

	/// <summary>
	/// Needs at least two enabled cameras, with Camera.allCameras[1] orthographic. orthographicSize
	/// is half the view height and aspect times it is half the width, so size 5 at aspect 1.6 gives
	/// corners at (±8, ±5) around the camera position.
	/// </summary>
	void SetupGUI() {
		// get game camera size and position
		float gameCameraHeight = Camera.allCameras[1].orthographicSize;
		float gameCameraWidth = Camera.allCameras[1].aspect * gameCameraHeight;
		Vector3 topLeftScreenPosition = new Vector3(-gameCameraWidth, gameCameraHeight, 0.0f) + Camera.allCameras[1].transform.position;
		Vector3 topRightScreenPosition = new Vector3(gameCameraWidth, gameCameraHeight, 0.0f) + Camera.allCameras[1].transform.position;
		Vector3 bottomRightScreenPosition = new Vector3(gameCameraWidth, -gameCameraHeight, 0.0f) + Camera.allCameras[1].transform.position;
		Vector3 bottomLeftScreenPosition = new Vector3(-gameCameraWidth, -gameCameraHeight, 0.0f) + Camera.allCameras[1].transform.position;

		if (leftButton != null) {
			// Adding half the sprite's world bounds to the bottom-left corner puts the sprite's
			// lower-left edge on that corner; the extra (-0.3, -0.1) then moves it past the screen
			// edge.
			Bounds bound = leftButton.GetComponent<SpriteRenderer>().bounds;
			Vector3 half_bound = new Vector3(bound.size.x / 2, bound.size.y / 2, 0.1f);
			Vector3 leftButtonWorldPos = (bottomLeftScreenPosition + half_bound) + new Vector3(-.3f, -.1f, 0.0f);
			leftButton.transform.position = leftButtonWorldPos;
		}

		if (rightButton != null) {
			Bounds bound = rightButton.GetComponent<SpriteRenderer>().bounds;
			// The negative half width mirrors the left button, so the sprite's right edge meets
			// the bottom-right corner before the (0.3, -0.1) shift.
			Vector3 half_bound = new Vector3(-bound.size.x / 2, bound.size.y / 2, 0.1f);
			Vector3 rightButtonWorldPos = (bottomRightScreenPosition  + half_bound) + new Vector3(.3f, -.1f, 0.0f);
			rightButton.transform.position = rightButtonWorldPos;
		}

		if (fuelIndicator != null) {
			Bounds bound = fuelIndicator.GetComponent<SpriteRenderer>().bounds;
			Vector3 half_bound = new Vector3(bound.size.x / 2, bound.size.y / 2, 0.1f);
			Vector3 fuelIndicatorWorldPos = (bottomLeftScreenPosition  + half_bound) + new Vector3(0.1f, 0.1f, 0.0f);
			fuelIndicator.transform.position = fuelIndicatorWorldPos;
			// The damage and pause indicators are placed only inside this branch, so without a
			// FuelIndicator they keep their scene positions. Subtracting half the bounds keeps the
			// damage sprite inside the bottom-right corner, shifted 0.1 inward and 0.45 up, with z
			// forced to 0.
			bound = CarDamage.GetComponent<SpriteRenderer>().bounds;
			half_bound = new Vector3(bound.size.x / 2, bound.size.y / 2, 0.1f);
			Vector3 CarDamageIndicatorWorldPos = (bottomRightScreenPosition - half_bound) + new Vector3(-.1f, 0.45f, 0.0f);
			CarDamage.transform.position = new Vector3(CarDamageIndicatorWorldPos.x, CarDamageIndicatorWorldPos.y, 0.0f);


			// QuitMessages.Pause must already be set. It is offset from the bottom-right corner by
			// its half bounds plus (-0.8, 5.7) and placed at z 6.
			bound = QuitMessages.Pause.GetComponent<SpriteRenderer>().bounds;
			half_bound = new Vector3(bound.size.x / 2, bound.size.y / 2, 0.1f);
			Vector3 PauseQuitIndicatorWorldPos = (bottomRightScreenPosition + half_bound) + new Vector3(-.8f, 5.7f, 0.0f);
			QuitMessages.Pause.transform.position = new Vector3(PauseQuitIndicatorWorldPos.x, PauseQuitIndicatorWorldPos.y, 6.0f);
		}

		if (tacho != null) {
			// The tacho is a text mesh, so its size comes from its MeshRenderer bounds. It is
			// offset from the top-right corner by half those bounds plus (0.1, -0.3).
			Bounds bound = tacho.GetComponent<MeshRenderer>().bounds;
			Vector3 half_bound = new Vector3(bound.size.x / 2, bound.size.y / 2, 0.1f);
			Vector3 tachoWorldPos = (topRightScreenPosition + half_bound) + new Vector3(.1f, -.3f, 0.0f);
			tacho.transform.position = tachoWorldPos;
		}
	}



	/// <summary>
	/// Activates or hides the object first, then writes the text in the given color. In TextMesh
	/// mode a countdown text also replaces the countdown sprite with the Resources sprite named by
	/// the text, so that text must match a sprite asset name or the sprite becomes null.
	/// </summary>
	public void SetUIText(GameObject textObj, string text, Color color, bool active = false)
	{
		// Activation comes before the text write, so the content is still updated when the call
		// hides the object.
		textObj.SetActive(active);
		if (usedUI == UsedUI.newUI)
		{
			textObj.GetComponent<Text>().text = text;
			textObj.GetComponent<Text>().color = color;
		}
		if (usedUI == UsedUI.textmesh)
		{
			// Any countdown text other than GO! is used directly as the Resources path of the
			// sprite, so a text of 3 loads the sprite at path 3.
			if (textObj == countdown && text != "GO!")
			{
				CountDown_obj.GetComponent<SpriteRenderer>().sprite = Resources.Load(text, typeof(Sprite)) as Sprite;
			}
			else if (textObj == countdown)
			{
				CountDown_obj.GetComponent<SpriteRenderer>().sprite = Resources.Load("GO", typeof(Sprite)) as Sprite;
			}
			// Skips objects that have no TextMesh; if countdown is the object stripped in Awake,
			// only its sprite changes.
			if (textObj.GetComponent<TextMesh>() != null)
			{
				textObj.GetComponent<TextMesh>().text = text;
				textObj.GetComponent<TextMesh>().color = color;
			}
		}
	}

	/// <summary>
	/// Stores the value for GeTTouchInput to return.
	/// </summary>
	public void SetTouchInput(float input) {
		buttonTouchInput = input;
	}



	public float GeTTouchInput() {
		return buttonTouchInput;
	}

	/// <summary>
	/// The color is always white; in textmesh mode the text also selects the sprite, as SetUIText
	/// does.
	/// </summary>
	public void SetCountdown(string text, bool setActive = false)
	{
		SetUIText(countdown, text, Color.white, setActive);

	}

	public void SetPickupAndOfftrack(string text, Color color, bool setActive = false)
	{
		SetUIText(pickupOfftrack, text, color, setActive);

	}
	public void SetTacho(string text, bool setActive = false)
	{
		SetUIText(tacho, text, Color.white, setActive);
	}

	public void SetLaps(string text, bool setActive = false)
	{
		SetUIText(laps, text, Color.white, setActive);
	}

	public void SetTime(string text, bool setActive = false )
	{
		SetUIText(time, text, Color.white, setActive);
	}

	public void SetWinLoose(string text = "", bool setActive = false)
	{
		SetUIText(winloose, text, Color.white, setActive);
	}
	public void SetTimeText(string text, bool setActive = false)
	{
		SetUIText(timeText, text, Color.white, setActive);
	}

	public void SetTimeTotal(string text, bool setActive = false)
	{
		SetUIText(timeTotal, text, Color.white, setActive);
	}

	/// <summary>
	/// Must be started with StartCoroutine. It shows the text, waits showFor seconds of scaled time
	/// and then hides the label whatever setActive was, so showFor 2 hides it two seconds later.
	/// </summary>
	public IEnumerator SetPlusText(string text, Color color, int showFor,  bool setActive = false)
	{
		SetUIText(timePlus, text, color, setActive);
		yield return new  WaitForSeconds(showFor);
		timePlus.SetActive(false);
	}

	public void SetPlusText(string text, Color color, bool setActive = false)
	{
		SetUIText(timePlus, text, color, setActive);

	}

	public void SetFuelIndicator()
	{
		if (fuelIndicator != null)
		{
			// Each call adds a fixed 25 to the bar; nothing happens when no FuelIndicator was
			// found in Awake.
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
		// Unlike the two methods above, this has no null check, so a FuelIndicator must have been
		// found in Awake.
		fuelIndicator.gameObject.SetActive(active);
	}

	public void SetCompleteBonus(string text, Color color, bool setActive = false)
	{
		SetUIText(completeBonus, text, color, setActive);
	}

	public void SetCompleteCoins(string text, Color color, bool setActive = false)
	{
		SetUIText(completeCoins, text, color, setActive);
	}

	public void SetCompleteScore(string text, Color color, bool setActive = false)
	{
		SetUIText(completeScore, text, color, setActive);

	}
}
