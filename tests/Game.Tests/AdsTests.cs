using System.Collections;
using System.Text.RegularExpressions;
using AudienceNetwork;
using AudienceNetwork.Utility;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
	/// <summary>
	/// Counts logged interstitial events for Level_001 whose name continues with s. For example,
	/// Count("Showed {VMAX-Interstitial") matches "kFEAdInterstitialShowed {VMAX-Interstitial:
	/// Level_001}". The text is escaped so its braces match literally.
	/// </summary>
	int Count(string s) { return Regex.Matches(Log, Regex.Escape("kFEAdInterstitial" + s + ": Level_001}")).Count; }
	/// <summary>
	/// Opens the reward screen going forward with d as its data: either a bare ProductType or a
	/// Hashtable carrying product_type, count, title and description.
	/// </summary>
	static void Open(object d) { UserInterfaceMangement.Instance().displayUI(MenuManager.MenuStates.RewardVideoUI, UserInterfaceMangement.FlowDirection.Forward, d); }

	[Fact]
	public void AudienceNetworkInterstitialLoadsShowsAndReloads()
	{
		GameScene.Build();
		var fb = GameScene.m_ads.GetComponent<FBInterstitialAds>();
		bool? shown = null;
		Frames(1);
		fb.InitializeInterstitial();
		// This show comes before the load has finished. The assertions below show that its
		// callback never fires, even after a close and a frame.
		fb.ShowInterstitial(r => shown = r);
		InterstitialAd.ViewerClose();
		Frames(1);
		Assert.Null(shown);
		Assert.True(fb.isFBInterstitialCached);
		Assert.Equal(1, Count("Delivered {FB Interstitial Ad"));
		// Order matters as well as presence: the request must be logged before the delivery.
		Assert.Matches("kFEAdInterstitialRequests {FB Interstitial Ad: Level_001}[\\s\\S]*kFEAdInterstitialDelivered {FB Interstitial Ad: Level_001}", Log);
		fb.ShowInterstitial(r => shown = r);
		InterstitialAd.ViewerClick();
		Frames(1);
		Assert.Equal(1, Count("Clicked {FB Interstitial Ad"));
		InterstitialAd.ViewerClose();
		Frames(1);
		Assert.True(shown);
		Assert.False(fb.isFBInterstitialCached);
		Assert.Equal(1, Count("Showed {FB Interstitial Ad"));
		// The count of three pins how many loads the wrapper has started by now, including the
		// reload after the shown ad was used up.
		Assert.Equal(3, Count("Requests {FB Interstitial Ad"));
		// No load is started here, so the failure seen after one frame belongs to a load already
		// pending after the close.
		Application.internetReachability = NetworkReachability.NotReachable;
		Frames(1);
		Assert.True(fb.isFBInterstitialFailedToCache);
		Assert.False(fb.isFBInterstitialCached);
	}

	[Fact]
	public void VmaxInterstitialLoadsShowsReloadsAndFails()
	{
		GameScene.Build();
		var vi = GameScene.m_ads.GetComponent<AndroidVMAXInterStitial>();
		var rv = RewardVideoAds.SharedInstance().m_VMAX_ANDROID;
		// Both ads start loading with the scene and need no explicit cache call. Waiting on both
		// keeps the later reward-video steps from racing its first load.
		FramesUntil(() => vi.InterstitialCached && rv.isRewardVideoDownloaded);
		Assert.Matches("kFEAdInterstitialRequests {VMAX-Interstitial: Level_001}[\\s\\S]*kFEAdInterstitialDelivered {VMAX-Interstitial: Level_001}", Log);
		bool? shown = null;
		vi.showAd(r => shown = r);
		Frames(1);
		VMAXPlugin.ViewerClick();
		Frames(1);
		Assert.Equal(1, Count("Clicked {VMAX-Interstitial"));
		VMAXPlugin.ViewerClose();
		Frames(1);
		Assert.True(shown);
		Assert.False(vi.InterstitialCached);
		Assert.Equal(1, Count("Showed {VMAX-Interstitial"));
		// One request at start-up plus one reload after the close.
		Assert.Equal(2, Count("Requests {VMAX-Interstitial"));
		shown = null;
		rv.showVideoAd(null);
		VMAXPlugin.ViewerClose();
		Frames(1);
		Assert.Null(shown);
		Application.internetReachability = NetworkReachability.NotReachable;
		vi.cacheAD();
		rv.cacheVideoAd();
		Frames(1);
		Assert.True(vi.InterstitialFailedToCache);
		Assert.True(rv.isRewardVideoFailedToCache);
		Assert.False(rv.isRewardVideoDownloaded);
	}

	[Fact]
	public void RewardVideoRewardsOnlyWhenWatchedAndWalletAnswers()
	{
		GameScene.Build();
		var rv = GameScene.m_ads.GetComponent<AndroidVMAXUnityRewardVideo>();
		var ui = ScreenOf<RewardVideoUI>(MenuManager.MenuStates.RewardVideoUI);
		FramesUntil(() => rv.isRewardVideoDownloaded);
		Assert.Equal(1, Count("Requests {VMAX-Reward Video"));
		rv.showVideoAd(null);
		// Sound is muted as soon as the video is shown, before any frame runs.
		Assert.True(SoundManager.SharedInstance().m_isMuted);
		// All three failure messages and the close are queued before a single frame. The reward
		// screen must stay shut, each failure must be logged exactly once, and the sound must come
		// back.
		VMAXPlugin.ViewerInterrupt();
		VMAXPlugin.PlaybackError();
		VMAXPlugin.ViewerClose();
		Frames(1);
		Assert.False(ui.gameObject.activeSelf);
		Assert.Single(Regex.Matches(Log, "video interrupted, no reward"));
		Assert.Single(Regex.Matches(Log, "video playback error, no reward"));
		Assert.False(SoundManager.SharedInstance().m_isMuted);
		Assert.False(rv.isRewardVideoDownloaded);
		FramesUntil(() => rv.isRewardVideoDownloaded);
		Assert.Equal(2, Count("Requests {VMAX-Reward Video"));
		rv.showVideoAd(null);
		VMAXPlugin.ViewerWatchedToEnd();
		Frames(1);
		Assert.True(ui.gameObject.activeSelf);
		Assert.Equal("25", ui.m_count.text);
		// Closing after a full watch unmutes and starts the third load.
		VMAXPlugin.ViewerClose();
		Frames(1);
		Assert.False(SoundManager.SharedInstance().m_isMuted);
		Assert.Equal(3, Count("Requests {VMAX-Reward Video"));

		// The wallet answers the ads object by name, so the handler must be set before the
		// listener. Awarding 30 and spending 20 leaves 10, so spending 11 fails as Insufficient;
		// the regex checks the three messages in that order.
		var wallet = new WalletElement("Gold Coins");
		wallet.setCallbackHandlerName(GameScene.m_ads.name);
		wallet.setWalletListener();
		wallet.awardVirtualCurrency("30");
		wallet.spendVirtualCurrency("20");
		wallet.spendVirtualCurrency("11");
		Frames(1);
		Assert.Matches("onUpdateVirtualCurrency Called : 30\\s+.*onUpdateVirtualCurrency Called : 10\\s+.*onUpdateFailedVirtualCurrency Called : Insufficient", Log);
	}

	[Fact]
	public void RewardScreenCountsUpThenCredits()
	{
		GameScene.Build();
		Frames(1);
		var user = UserConfigManager.SharedInstance();
		var prefs = PreferenceManager.SharedReference();
		// The version-upgrade reward preferences are set only to prove that a claim removes them.
		user.setUserCashBalance(100);
		prefs.setPreference(PreferenceKeys.kPrefKeyVersionUpgradeRewardType, 0);
		prefs.setPreference(PreferenceKeys.kPrefKeyVersionUpgradeRewardCount, 5);
		var ui = ScreenOf<RewardVideoUI>(MenuManager.MenuStates.RewardVideoUI);
		Open(ProductType.eCoin);
		// With a bare eCoin, the screen falls back to its default coin texts and amount 25 and
		// shows the stored balance of 100.
		Assert.Equal(new[] { "Free Reward", "Thanks for watching! Collect your reward.", "25", "100" }, new[] { ui.m_title.text, ui.m_description.text, ui.m_count.text, ui.m_cashbalance.text });
		ui.onClaimButtonClick();
		Assert.False(prefs.isPreferenceAvailable(PreferenceKeys.kPrefKeyVersionUpgradeRewardType) || prefs.isPreferenceAvailable(PreferenceKeys.kPrefKeyVersionUpgradeRewardCount));
		// After closing, the label counts up frame by frame: 110 after ten frames while the stored
		// balance is still 100. The stored 125 appears only once the screen has closed.
		ui.closeAction();
		Frames(10);
		Assert.Equal("110", ui.m_cashbalance.text);
		Assert.Equal(100, user.getUserCashBalance());
		FramesUntil(() => !ui.gameObject.activeSelf);
		Assert.Equal("125", ui.m_cashbalance.text);
		Assert.Equal(125, user.getUserCashBalance());
		Assert.Contains("kFEInAppSources {iap_source: Reward Video_25, iap_source_val: Level_001}", Log);

		// Here the count arrives as the string "4" and the title and description as keys, which
		// the screen turns into "Free Gems".
		Open(new Hashtable { { "product_type", (int)ProductType.eGoldBar }, { "count", "4" }, { "title", "reward_video_gem_title" }, { "description", "reward_video_gem_desc" } });
		Assert.Equal(new[] { "Free Gems", "4" }, new[] { ui.m_title.text, ui.m_count.text });
		ui.onClaimButtonClick();
		Frames(1);
		ui.closeAction();
		FramesUntil(() => !ui.gameObject.activeSelf);
		StandIn.Run(1);
		Assert.Equal(4, user.getUserGoldBarBalance());
		Assert.Single(Regex.Matches(Log, "kFEInAppCashSource \\{Reward Video_4: Level_001\\}"));
		// The energy count is an int rather than a string. This claim closes the screen without
		// closeAction.
		Open(new Hashtable { { "product_type", (int)ProductType.eEnergy }, { "count", 3 }, { "title", "t" }, { "description", "d" } });
		long energy = user.getCurrentEnergyCount();
		ui.onClaimButtonClick();
		FramesUntil(() => !ui.gameObject.activeSelf);
		Assert.Equal(energy + 3, user.getCurrentEnergyCount());
		Assert.Contains("kFEEnergySource {Reward Video_Energy_3: Level_001}", Log);

		// The screen is forced shut three frames into the count-up. After reopening, the balance
		// is still 125, so the interrupted claim credited nothing.
		Open(ProductType.eCoin);
		ui.onClaimButtonClick();
		Frames(3);
		UserInterfaceMangement.Instance().closeUI(ui);
		Open(ProductType.eCoin);
		StandIn.Run(1);
		Assert.True(ui.gameObject.activeSelf);
		Assert.Equal(125, user.getUserCashBalance());
		ui.onClaimButtonClick();
		// A balance label that is not a number makes the next frame log a FormatException. The
		// screen then stays open with no credit.
		ui.m_cashbalance.text = "x";
		Frames(1);
		Assert.Contains("System.FormatException", Log);
		StandIn.Run(1);
		Assert.True(ui.gameObject.activeSelf);
		Assert.Equal(125, user.getUserCashBalance());
	}

	[Fact]
	public void NativeBannerAlternatesAcrossLaunches()
	{
		// Each pass is a fresh launch. The banner is shown on the first and third launches and
		// hidden on the second.
		for (int visit = 0; visit < 3; visit++)
		{
			Restart();
			GameScene.Build();
			GameObject banner = GameObject.Find("NativeAdBanner");
			Frames(1);
			Assert.Equal(visit != 1, banner.activeSelf);
		}
	}

	[Fact]
	public void AdSizeBridgeIsAndroidsWithTheScreensSizes()
	{
		IAdUtilityBridge bridge = AdUtilityBridge.Instance;
		Assert.IsType<AdUtilityBridgeAndroid>(bridge);
		// The device sizes are the screen's, and width and height are half of them (1920 gives
		// 960). convert(2208) gives 2.0.
		Assert.Equal(new[] { 1920.0, 1080.0, 960.0, 540.0, 2.0 }, new[] { bridge.deviceWidth(), bridge.deviceHeight(), bridge.width(), bridge.height(), bridge.convert(2208) });
		// Changing the screen size changes all four values at once, so the bridge reads the screen
		// on each call rather than keeping sizes.
		Screen.width = 2048;
		Screen.height = 1536;
		Assert.Equal(new[] { 2048.0, 1536.0, 1024.0, 768.0 }, new[] { bridge.deviceWidth(), bridge.deviceHeight(), bridge.width(), bridge.height() });
	}
}
