/*
 * Creates the persistent AssetBundleControl only if none exists, renaming the clone so later
 * scenes' Find call sees it and skips a duplicate.
 */
using UnityEngine;

public class AssetBundleManager : MonoBehaviour {

	public GameObject assetBundleControl;

	// Use this for initialization
	void Awake () {
		 
		if (GameObject.Find("AssetBundleControl") == null){
			GameObject clone = Instantiate(assetBundleControl) as GameObject;
			clone.name = "AssetBundleControl";
		}
	}
}
