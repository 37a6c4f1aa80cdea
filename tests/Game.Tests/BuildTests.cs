/*
 * Checks start-up behaviour: the built scene requests and delivers each ad, and a state with no
 * screen opens nothing. Saved progress in cash, gold, collectables, level and contest must come
 * back after Restart. Every localized key asked for literally in the game's sources must have a
 * text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void TheSceneRequestsAndDeliversEachAd()
	{
		GameScene.Build();
		// One deferred step is enough for all three ads to be both requested and delivered.
		StandIn.Run(1);

		foreach (string ad in new[] { "VMAX-Interstitial", "VMAX-Reward Video", "FB Interstitial Ad" })
		{
			Assert.Matches(new Regex("kFEAdInterstitialRequests \\{" + ad + ": Level_001\\}[\\s\\S]*kFEAdInterstitialDelivered \\{" + ad + ": Level_001\\}"), Log);
		}
	}

	[Fact]
	public void AStateWithNoScreenInTheSceneOpensNothing()
	{
		GameScene.Build();
		UserInterfaceMangement.Instance().displayUI(MenuManager.MenuStates.LevelBegin, UserInterfaceMangement.FlowDirection.Forward, null);

		// A missing screen is logged and no object named after the state is created under the UI
		// root.
		Assert.Contains("no screen for LevelBegin", Log);
		Assert.Null(GameScene.m_uiRoot.transform.Find("LevelBegin"));
	}

	[Fact]
	public void TheSavedStateIsThereAfterARestart()
	{
		UserConfigManager.SharedInstance().setUserCashBalance(120);
		UserConfigManager.SharedInstance().setUserGoldBarBalance(7);
		UserConfigManager.SharedInstance().unLockedCollectable(3);
		GamePlayer.SharedInstance().CurrentLevelNumber = 4;
		GameConfigManager.SharedInstance().ContestConfig = new Dictionary<string, object> { { "contest_id", 9L }, { "start_level", 2L } };
		ContestManager.SharedInstance().saveContestProgress();

		// Everything set above is read back only through the new instances after this restart.
		Restart();

		Assert.Equal(120, UserConfigManager.SharedInstance().getUserCashBalance());
		Assert.Equal(7, UserConfigManager.SharedInstance().getUserGoldBarBalance());
		Assert.True(CollectablesManager.SharedInstance().isCollectableUnlocked(3));
		Assert.Equal(4, GamePlayer.SharedInstance().CurrentLevelNumber);
		Assert.Equal(9, ContestManager.SharedInstance().getUserContestId());
	}

	[Fact]
	public void EveryLocalizedKeyTheScriptsAskForHasAText()
	{
		string root = AppContext.BaseDirectory;
		// Walks up from the test binaries until a folder holds Game.sln, then scans the src folder
		// beside it.
		while (!File.Exists(Path.Combine(root, "Game.sln")))
		{
			root = Path.GetDirectoryName(root);
		}
		foreach (string file in Directory.GetFiles(Path.Combine(root, "src"), "*.cs"))
		{
			// Only literal one-word keys passed as getLocalizedString("...") are found. The check
			// treats a result equal to the key itself as a missing text.
			foreach (Match key in Regex.Matches(File.ReadAllText(file), "getLocalizedString\\(\"(\\w+)\"\\)"))
			{
				Assert.NotEqual(key.Groups[1].Value, GameConfigManager.SharedInstance().getLocalizedString(key.Groups[1].Value));
			}
		}
	}
}
