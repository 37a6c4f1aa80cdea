using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void TheSceneRequestsAndDeliversEachAd()
	{
		GameScene.Build();
		StandIn.Run(1);

		foreach (string ad in new[] { "VMAX-Interstitial", "VMAX-Reward Video", "FB Interstitial Ad" })
		{
			Assert.Matches(new Regex("kFEAdInterstitialRequests \\{" + ad + ": Level_001\\}[\\s\\S]*kFEAdInterstitialDelivered \\{" + ad + ": Level_001\\}"), Log);
		}
	}
}
