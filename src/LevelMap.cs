/*
 * A data holder for the level map: a replay flag, the from and to level numbers, and the menu
 * state to show next.
 */
using UnityEngine;

public class LevelMap : MonoBehaviour
{
	public class ProfilePicAnimationInstructions
	{
		public bool m_isReplay;
		public int m_fromLevel;
		public int m_toLevel;
		public MenuManager.MenuStates m_nextState;

		public ProfilePicAnimationInstructions(bool isReplay, int fromLevel, int toLevel, MenuManager.MenuStates nextState)
		{
			m_isReplay = isReplay;
			m_fromLevel = fromLevel;
			m_toLevel = toLevel;
			m_nextState = nextState;
		}
	}
}
