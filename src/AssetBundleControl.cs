/*
 * Holds asset bundles across scene loads and unloads them once on request.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssetBundleControl : MonoBehaviour
{
	public List<AssetBundle> assetBundles;
	bool alreadyDeleted = false;

	public void AddAssetBundle(AssetBundle assetBundle)
	{
		assetBundles.Add (assetBundle);
	}

	public void DeleteAssetBundles()
	{
		// Only the first listed bundle is unloaded, together with objects loaded from it, and only
		// once.
		if (alreadyDeleted == false){
			if (assetBundles.Count > 0){
				alreadyDeleted = true;
				assetBundles[0].Unload(true);
			}
		}
	}
	
	void Awake()
	{
		DontDestroyOnLoad (gameObject);
	}
}
