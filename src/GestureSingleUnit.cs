/*
 * Fills the first child's UISprite from 0 to 1 over 0.4 seconds through iTween, then punches that
 * child's local scale for one second once the fill ends.
 */
using UnityEngine;
using System.Collections;

public class GestureSingleUnit : MonoBehaviour {

	public GestureSingleUnit()
	{
	
	}
	public void animateBar()
	{
		Hashtable ht = new Hashtable();
		ht["from"] = 0f;
		ht["to"] = 1f;
		ht["easetype"] = iTween.EaseType.linear;
		ht["oncomplete"] = "fillBarZeroCompleted";
		ht["oncompletetarget"] = gameObject;
		ht["time"] = 0.4f;
		ht["onupdatetarget"] = gameObject;
		ht["onupdate"] = "fillBarZero";
		// iTween calls fillBarZero and fillBarZeroCompleted by name on this object, so renaming
		// either method silently stops the update or the punch.
		iTween.ValueTo(this.gameObject.transform.GetChild(0).gameObject,ht);	
	}
	void fillBarZero(float val)
	{
		this.gameObject.transform.GetChild(0).gameObject.GetComponent<UISprite>().fillAmount = val;
	}
	void fillBarZeroCompleted()
	{
		Hashtable ht = new Hashtable();
		ht["time"] = 1f;
		ht["amount"] = new Vector3(1f,1f,1f);
		ht["islocal"] = true;
		iTween.PunchScale(this.gameObject.transform.GetChild(0).gameObject, ht);
	}
}
