using UnityEngine;

public class InterfaceUtility
{
	// The object that holds the interface's utility managers, made on first use.
	public static GameObject GetInterfaceUtilityParent()
	{
		GameObject parent = GameObject.Find("InterfaceUtility");
		if (parent == null)
		{
			parent = new GameObject("InterfaceUtility");
			Object.DontDestroyOnLoad(parent);
		}
		return parent;
	}
}
