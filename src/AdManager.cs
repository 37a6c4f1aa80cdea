public class AdManager
{
	private static AdManager m_globalRef = null;

	public static AdManager SharedInstance()
	{
		if (m_globalRef == null)
		{
			m_globalRef = new AdManager();
		}
		return m_globalRef;
	}

	// The reward of one watched video, from the shipped config.
	public int getRewardCount(ProductType type)
	{
		return GameConfigManager.SharedInstance().rewardVideoCount(type);
	}
}
