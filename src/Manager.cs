/*
 * Holds the scene's GamePlay component, which GameScene.Build wires in.
 */
using UnityEngine;

public class Manager : MonoBehaviour
{
	public GamePlay m_gamePlay;
}
