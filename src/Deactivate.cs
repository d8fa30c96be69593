/*
 * After a two-second delay, hides this object, shows the Hide-tagged buttons again, and shows the
 * price unless the value stored under the given key is Win.
 */
using UnityEngine;
using System.Collections;

public class Deactivate : MonoBehaviour {
	private GameObject Purchase;
	private GameObject[] Buttons_Hide;
	private GameObject Price;
	private GameObject PriceImage;

	// Use this for initialization
	void Start () {
		Purchase = GameObject.Find("Purchase");
		// Only active objects are found, so the Hide buttons must be active when Start runs.
		Buttons_Hide = GameObject.FindGameObjectsWithTag("Hide");
		Price = GameObject.Find("Price");
		PriceImage = GameObject.Find("PriceImage");
	}
	public void DeactivateCaller (string name){
		StartCoroutine(DeactivateFun (name));
	}

	IEnumerator DeactivateFun(string name){
		yield return new WaitForSeconds (2f);
		foreach (GameObject go in Buttons_Hide) {
			go.SetActive(true);
		}

		gameObject.SetActive (false);

		if (PlayerPrefs.GetString(name) == "Win") {
			Price.SetActive(false);
			PriceImage.SetActive(false);
		}else{
			Price.SetActive(true);
			PriceImage.SetActive(true);
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
