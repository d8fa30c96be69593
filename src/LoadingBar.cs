/*
 * Animates a loading bar built from two GUITexture objects. The empty texture covers pos and size,
 * and the full texture's width grows from barDisplay by one pixel per physics step. Once the width
 * reaches size.x / 3.5 it is held at a fixed 319 pixels. Awake centres the bar horizontally at two
 * thirds of screen height, Start draws the first frame and turns animation on, and each
 * FixedUpdate also rescales the LoadingBG sprite to the camera view.
 */
using UnityEngine;

public class LoadingBar : MonoBehaviour {

	public string pathTofuelImageFolder;
	public int fuelImageCount;
	private float fuelImageNumber;

	public Sprite[] fuelImages;
	public float barDisplay;

	public Vector2 pos = new Vector2(20, 40);
	public Vector2 size = new Vector2(60, 20);

	public Texture2D emptyTex;
	public Texture2D fullTex;

	public GameObject emptyTexGUI;
	public GameObject fullTexGUI;
	
	public bool drawBar = false;
	
	public float remainingFuelForSeconds = 0;
	public float maxRemainingSeconds = 0;
	
	public void SetBarFull(){
		fullTexGUI.guiTexture.pixelInset = new Rect(pos.x + 60, pos.y + size.y * 0.35f, 319, size.y / 2.5f);
	}
	
	void Awake(){
		SetPos(new Vector2((Screen.width / 2f) - (size.x /2), (Screen.height / 3f)*2));
		// The initial width equals the threshold that FixedUpdate compares against; with the
		// default size.x of 60 that is about 17.1 pixels.
		barDisplay = size.x / 3.5f;
	}
	
	void ResizeSpriteToScreen(GameObject theSprite, Camera theCamera, float fitToScreenWidth, float fitToScreenHeight) {
	    SpriteRenderer sr = theSprite.GetComponent<SpriteRenderer>();
	    theSprite.transform.localScale = new Vector3(1,1,1);

	    float width = sr.sprite.bounds.size.x;
	    float height = sr.sprite.bounds.size.y;

	    // An orthographic size is half the visible height in world units, so doubling it gives the
	    // full height, and the width follows from the screen aspect ratio: size 5 on a 1920x1080
	    // screen gives 10 by about 17.8.
	    float worldScreenHeight = (float)(theCamera.orthographicSize * 2.0);
	    float worldScreenWidth = (float)(worldScreenHeight / Screen.height * Screen.width);

	    // Dividing by the fit factor makes the sprite larger than the view: 0.9 gives about 1.11
	    // times the visible width. A factor of zero skips that axis and leaves its scale at 1.
	    if (fitToScreenWidth != 0) {
	        Vector2 wantedV2 = new Vector2(worldScreenWidth / width / fitToScreenWidth, theSprite.transform.localScale.y);
	        theSprite.transform.localScale = wantedV2;
	    }
	    if (fitToScreenHeight != 0) {
	        Vector2 wantedV2 = new Vector2(theSprite.transform.localScale.x, worldScreenHeight / height / fitToScreenHeight);
	        theSprite.transform.localScale = wantedV2;
	    }
	}
	
	void Start () {
		DrawBar();
		drawBar = true;
	}
	
	public void SetPos(Vector3 newPos){
		pos = newPos;
	}
	
	public void SetSize(Vector3 newSize){
		size = newSize;
	}
	
	public void DrawBarEnabled(bool enabled){
		drawBar = enabled;
	}
	
	private void DrawBar(){
		emptyTexGUI.guiTexture.pixelInset = new Rect(pos.x, pos.y, size.x, size.y);
		fullTexGUI.guiTexture.pixelInset = new Rect(pos.x + 60 ,pos.y + size.y * 0.35f, barDisplay, size.y / 2.5f);
	}
		
	
	void FixedUpdate () {
		if (drawBar){
			barDisplay += 1f;
			if (barDisplay < size.x / 3.5f){
				DrawBar();
			}else{
				SetBarFull();
			}
		}
		ResizeSpriteToScreen(GameObject.Find("LoadingBG"), Camera.main, 0.9f, 0.88f);
	}
	
	void OnGUI () {
	}
}
