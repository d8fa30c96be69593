/*
 * In Awake, loads the LoadingBackground sprite from Resources onto the background renderer at full
 * opacity; ShowLoadingScreen then activates both the screen object and its background.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {
	public bool loading = false;
	public GameObject loadingScreen;
	public GameObject loadingScreenBG;
	
	void Awake(){
		loadingScreenBG.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
		loadingScreenBG.GetComponent<SpriteRenderer>().sprite = Resources.Load("LoadingBackground", typeof(Sprite)) as Sprite;
	}
	void Update(){
	}
	public void ShowLoadingScreen(){
		loadingScreen.SetActive(true);
		loadingScreenBG.SetActive(true);
	}
}
