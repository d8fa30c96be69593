/*
 * Downloads an asset bundle when this object is clicked. It then either instantiates the bundle's
 * main asset or registers the bundle and loads the scene named after this object. Awake first
 * unloads any bundle kept from an earlier load.
 */
using UnityEngine;
using System.Collections;

public class LoadAssetBundle : MonoBehaviour {
	public string BundleURLIOS;
	public string BundleURLANDROID;
	public string BundleURLWEBPLAYER;

	private string BundleURL;
	public string AssetName;
	public int version;
	public GameObject gui;
	public AssetBundle bundle;
	private AssetBundleControl assetBundleControl;
	private Ray ray;
	private RaycastHit hit;

	void Awake(){
		assetBundleControl = FindObjectOfType<AssetBundleControl>();
		assetBundleControl.DeleteAssetBundles();
	}

	void Start () {
		BundleURL = BundleURLANDROID;

	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit)) {	
				// A click counts only when the hit object's name matches this object's name.
				if (hit.collider.gameObject.name == gameObject.name){
					//Start the download
					gui.guiText.text = "Download started...";
					StartCoroutine (DownloadAndCache());
				}
				}
		}
	}
	
	void ShowDownloadProgress(string progress){
		gui.guiText.text = progress;
	}

	public IEnumerator DownloadAndCache () {
		while (!Caching.ready)
			yield return null;

		// A cached copy is reused when one with the same version exists; changing the version
		// forces a fresh download.
		using(WWW www = WWW.LoadFromCacheOrDownload (BundleURL, version)){
			while (!www.isDone){
				// For example, a progress of 0.4567 is shown as 45.67 % downloaded.
				ShowDownloadProgress ((www.progress*100).ToString("0.00") + " % downloaded");
				yield return null;
			}
			gui.guiText.text = "Wait for game start...";
			yield return www;

			if (www.error != null)
				throw new System.Exception ("WWW download had an error:" + www.error);

			bundle = www.assetBundle;
			bundle.name = "Bundle";

			if (AssetName == string.Empty){
				Instantiate(bundle.mainAsset);
			}
			else{
				gui.guiText.text = "Start Game!";
				bundle.LoadAll();
				// Registered so that the next LoadAssetBundle's Awake can unload it.
				assetBundleControl.AddAssetBundle(bundle);
						
				//Loads a Level within the Assetbundle
				Application.LoadLevel(this.gameObject.name);
			}
		}

	}

}
