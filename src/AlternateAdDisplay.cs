/*
 * Alternates this object's visibility on each Start: an even stored counter shows it, an odd one
 * hides it, then the counter is incremented.
 */
using UnityEngine;

public class AlternateAdDisplay : MonoBehaviour {

	// Use this for initialization
	void Start () {
		int adLocation = PlayerPrefs.GetInt ("ad_native_location",0);
		if (adLocation % 2 == 0) 
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}

		adLocation = adLocation + 1;
		PlayerPrefs.SetInt("ad_native_location", adLocation);
	}
}
