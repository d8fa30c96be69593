using UnityEngine;

public class Back : MonoBehaviour {
	public string levelToLoad;

	void OnMouseDown(){
		Application.LoadLevel (levelToLoad);
	}
	// Update is called once per frame
	void Update () {
	
	}

	void Start() {
		SpriteRenderer spriteRenderer = GameObject.Find("Background").GetComponent<SpriteRenderer>() as SpriteRenderer;
		
		spriteRenderer.sprite = Resources.Load("InfoBackground", typeof(Sprite)) as Sprite;
		// Dividing by 0.92 and 0.9 makes the sprite larger than the view, e.g. a 10-unit sprite on
		// a 10-unit view gets scale 1.087.
		ResizeSpriteToScreen(GameObject.Find("Background"), Camera.main, 0.92f, 0.9f);
	}
	private void ResizeSpriteToScreen(GameObject theSprite, Camera theCamera, float fitToScreenWidth, float fitToScreenHeight) {
		SpriteRenderer sr = theSprite.GetComponent<SpriteRenderer>();
		
		// Reset so an axis with a zero fit factor stays at scale 1.
		theSprite.transform.localScale = new Vector3(1f, 1f, 1f);
		
		//Determine the Width and Height of the sprite disregarding scale
		float width = sr.sprite.bounds.size.x;
		float height = sr.sprite.bounds.size.y;
		
		//Determine the Height the of the camera 
		float camHeight = theCamera.orthographicSize * 2.0f;
		
		//Determine the width of the camera by multiplying the above by the target Aspect Ratio
		float camWidth = camHeight/Screen.height*Screen.width;
		
		//Determine X and Y scale
		if (fitToScreenWidth != 0) {
			Vector2 tmp = new Vector2(((camWidth / width) / fitToScreenWidth), theSprite.transform.localScale.y);
			theSprite.transform.localScale = tmp;
		}
		if (fitToScreenHeight != 0) {
			Vector2 tmp = new Vector2(theSprite.transform.localScale.x, (camHeight / height) / fitToScreenHeight);
			theSprite.transform.localScale = tmp;
		}
	}
}
