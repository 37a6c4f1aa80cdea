/// <summary>
/// Names the screen states; displayUI looks for a child of the UI root with the state's name.
/// </summary>
public class MenuManager
{
	public enum MenuStates
	{
		LevelBegin,
		LocationMap,
		LevelMap,
		TransistionPanel,
		FacebookConnect,
		CollectableShare,
		SimpleAlert,
		SimpleImageAlert,
		AssetDownloadUI,
		BoosterTipsUI,
		MannatEndUI,
		RewardVideoUI,
		SocialNetworkLogin
	}
}
