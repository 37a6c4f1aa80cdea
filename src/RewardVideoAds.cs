/*
 * Registers itself as the shared instance when it wakes and takes the end-of-video callbacks; only
 * completion opens the reward screen, while interruption and playback errors only log, so no
 * reward follows them.
 */
using UnityEngine;

/// <summary>
/// The scene's reward-video object: a completed video opens the reward screen for coins.
/// </summary>
public class RewardVideoAds : MonoBehaviour
{
	private static RewardVideoAds m_globalRef = null;

	public AndroidVMAXUnityRewardVideo m_VMAX_ANDROID = null;

	public static RewardVideoAds SharedInstance()
	{
		// Null until Awake has run on the scene's object.
		return m_globalRef;
	}

	void Awake()
	{
		m_globalRef = this;
	}

	public void onRewardVideoCompleted()
	{
		UserInterfaceMangement.Instance().displayUI(MenuManager.MenuStates.RewardVideoUI, UserInterfaceMangement.FlowDirection.Forward, ProductType.eCoin);
	}

	public void onRewardVideoInterrupted()
	{
		DebugUtility.Log("RewardVideoAds: video interrupted, no reward");
	}

	public void onRewardVideoPlaybackError()
	{
		DebugUtility.Log("RewardVideoAds: video playback error, no reward");
	}
}
