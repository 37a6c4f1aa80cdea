using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the scene's UI root, whose children are the screens, each named after its state.
/// Opened screens are kept on a stack; the screen below stays open beneath the one above.
/// </summary>
public class UserInterfaceMangement : MonoBehaviour
{
	public enum FlowDirection
	{
		Forward,
		Backward
	}

	static UserInterfaceMangement m_globalRef = null;

	List<KeyValuePair<MenuManager.MenuStates, UserInterface>> m_screenStack = new List<KeyValuePair<MenuManager.MenuStates, UserInterface>>();

	void Awake()
	{
		m_globalRef = this;
	}

	public static UserInterfaceMangement Instance()
	{
		return m_globalRef;
	}

	// Phones are longer than 3:2; tablets are squarer.
	public bool ISPHONE
	{
		get
		{
			return Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height) > 1.5f;
		}
	}

	public Manager getManager()
	{
		GameObject managerObject = GameObject.Find("Manager");
		if (managerObject == null)
		{
			return null;
		}
		return managerObject.GetComponent<Manager>();
	}

	public void displayUI(MenuManager.MenuStates state, FlowDirection direction, object data, bool isPopUp = false)
	{
		Transform screenTransform = transform.Find(state.ToString());
		UserInterface screen = screenTransform == null ? null : screenTransform.GetComponent<UserInterface>();
		if (screen == null)
		{
			DebugUtility.Log("UserInterfaceMangement: no screen for " + state + " in the scene");
			return;
		}
		m_screenStack.Add(new KeyValuePair<MenuManager.MenuStates, UserInterface>(state, screen));
		screen.changePopUpSize();
		screen.gameObject.SetActive(true);
		screen.setDetails(data);
		screen.dialogDisplayStarted();
	}

	public void closeUI(UserInterface screen)
	{
		int index = m_screenStack.FindLastIndex(delegate(KeyValuePair<MenuManager.MenuStates, UserInterface> entry) { return entry.Value == screen; });
		screen.gameObject.SetActive(false);
		if (index < 0)
		{
			return;
		}
		MenuManager.MenuStates state = m_screenStack[index].Key;
		m_screenStack.RemoveAt(index);
		if (index > 0)
		{
			m_screenStack[index - 1].Value.postPopUpClose(state, screen.m_uiData);
		}
	}
}
