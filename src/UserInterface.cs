using UnityEngine;

/// <summary>
/// Base of every screen. UserInterfaceMangement opens it through changePopUpSize, OnEnable,
/// setDetails, dialogDisplayStarted and dialogDisplayCompleted, in that order; closeAction asks the
/// manager to close it, which hands m_uiData to the screen below.
/// </summary>
public class UserInterface : MonoBehaviour
{
	public GameObject m_closeButton;

	public Vector3 m_popUpSize = Vector3.one;

	public object m_uiData;

	public virtual void setDetails(object details)
	{
	}

	public virtual void changePopUpSize()
	{
	}

	public virtual void dialogDisplayStarted()
	{
		transform.localScale = m_popUpSize;
		dialogDisplayCompleted();
	}

	public virtual void dialogDisplayCompleted()
	{
	}

	// The close button and the device's back key.
	public virtual void closeAction()
	{
		UserInterfaceMangement.Instance().closeUI(this);
	}

	public virtual void postPopUpClose(MenuManager.MenuStates state, object data)
	{
	}

	public void OnEnable()
	{
	}
}
