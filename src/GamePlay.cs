/*
 * Component holding the active play mode: normal play or a booster.
 */
using UnityEngine;

public class GamePlay : MonoBehaviour
{
	public enum GamePlayStates
	{
		Playing,
		BoosterBomber,
		BoosterSwapper,
		BoosterReplacer
	}

	public GamePlayStates GamePlayState;
}
