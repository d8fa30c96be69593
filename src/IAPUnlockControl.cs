using UnityEngine;

/// <summary>
/// Found by type from IAPUnlock; holds only a gui reference.
/// </summary>
public class IAPUnlockControl : MonoBehaviour
{
	public GameObject gui;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void OnDestroy ()
	{
	}
}
