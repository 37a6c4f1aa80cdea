/*
 * Turns on every box collider under this object, inactive children included.
 */
using UnityEngine;

public class EnableAllBoxColliderForButton : MonoBehaviour
{
	public void EnableAllColliders()
	{
		foreach (BoxCollider boxCollider in GetComponentsInChildren<BoxCollider>(true))
		{
			boxCollider.enabled = true;
		}
	}
}
