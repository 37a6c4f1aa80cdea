/*
 * Pairs the next menu state with any payload for the screen it opens.
 */
using UnityEngine;

public class ScreenTransistion : MonoBehaviour
{
	public class ScreenTransistionData
	{
		public MenuManager.MenuStates m_nextState;
		public object m_data;

		public ScreenTransistionData(MenuManager.MenuStates nextState, object data)
		{
			m_nextState = nextState;
			m_data = data;
		}
	}
}
