/*
 * End-screen buttons return to the menu, reload the current scene, or advance to the next track
 * once scoring has finished. The forward button hides itself when no next track is unlocked, and
 * shows a notice if it is clicked while unavailable.
 */
using UnityEngine;
using System.Collections;

public class EndscreenButton : MonoBehaviour {
	
	public enum ButtonType {home, retry, forward};
	
	// Buttontype
	public ButtonType buttonType;
	
	private GameControl gameControl;
	private GUIControl guiControl;
	/// <summary>
	/// Static, so every button shares the loading mark that is found first; it is looked up again
	/// only while null.
	/// </summary>
	private static GameObject LoadingMark;

	// Use this for initialization
	void Start () {
		gameControl = FindObjectOfType<GameControl>();
		guiControl = FindObjectOfType<GUIControl>();
		
		if (buttonType == ButtonType.forward){
			// If compare Level is the last Level
			// or Track 2 etc
			if( (Application.loadedLevel-2) == 7 || (Application.loadedLevel-2) >= PlayerPrefs.GetInt("tracksUnlocked")){
				this.gameObject.SetActive(false);
			}
		}

		if(LoadingMark == null) {
			LoadingMark = GameObject.Find("LoadingMarkEnd");
		}
		if(LoadingMark){
			LoadingMark.SetActive(false);
		}

	}

	public void OnMouseDown () {
		// Clicks are ignored until GameControl.Finish_Score is set.
		if (!GameControl.Finish_Score){
			return;
		}
		if (buttonType == ButtonType.home) {
			LoadingMark.SetActive(true);
			Application.LoadLevel("Menu");	
		} else if (buttonType == ButtonType.retry) {
			LoadingMark.SetActive(true);
			Application.LoadLevel(Application.loadedLevel);
		}	else if (buttonType == ButtonType.forward){
			string trackName  = Application.loadedLevelName;

			if (trackName != "Track7" && ((Application.loadedLevel-2) < PlayerPrefs.GetInt("tracksUnlocked")) ){
				// Load Next Track
				Application.LoadLevel(Application.loadedLevel+1);
				
			}else{
				// Button not availabe
				// Show Text
				StartCoroutine (ButtonNotAvailable());
			}
		}
	}

	
	IEnumerator ButtonNotAvailable(){
		guiControl.SetPlusText("New tracks coming soon!", Color.black, true);
		
		yield return new WaitForSeconds(3f);
		
		guiControl.SetPlusText(string.Empty, Color.white, false);
	}
}
