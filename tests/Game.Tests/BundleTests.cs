/*
 * Tests the asset-bundle download path through a fake HTTP proxy. This covers AssetBundleManager's
 * download, cache, failure, stop and replacement cases, and the AssetDownloadUI screen's progress,
 * error alert, retry and close confirmation. Scene builds the map screen beneath the download
 * screen, so each close can be checked through what that screen receives. Flipping m_status
 * between steps makes later downloads fail or succeed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BundleTests : GameTest
{
	/// <summary>
	/// Records each popup close as "state:data", for example "AssetDownloadUI:True" after a
	/// finished download.
	/// </summary>
	public class Below : UserInterface
	{
		public List<object> m_got = new List<object>();

		public override void postPopUpClose(MenuManager.MenuStates state, object data)
		{
			m_got.Add(state + ":" + data);
		}
	}

	/// <summary>
	/// Status served for bundle URLs ending in .unity3d; every other URL gets 404.
	/// </summary>
	int m_status = 200;
	string m_croatia, m_theatre;
	Below m_below;
	AssetDownloadUI m_ui;

	TestProxy Scene()
	{
		GameScene.Build();
		m_below = GameScene.AddScreen<Below>(MenuManager.MenuStates.LocationMap);
		m_ui = ScreenOf<AssetDownloadUI>(MenuManager.MenuStates.AssetDownloadUI);
		m_croatia = GameConfigManager.SharedInstance().getURLForCroatia();
		m_theatre = GameConfigManager.SharedInstance().getURLForTheatre();
		Frames(1);
		UserInterfaceMangement.Instance().displayUI(MenuManager.MenuStates.LocationMap, UserInterfaceMangement.FlowDirection.Forward, null);
		// Bundle URLs get m_status and 20000 zero bytes. The proxy is returned so each test can
		// dispose it with using.
		return new TestProxy(url => Tuple.Create(url.EndsWith(".unity3d") ? m_status : 404, new byte[20000]), 5);
	}

	void Open()
	{
		// Opens the download screen for eLocation2, the location whose size is 5.33 MB.
		UserInterfaceMangement.Instance().displayUI(MenuManager.MenuStates.AssetDownloadUI, UserInterfaceMangement.FlowDirection.Forward, LocationIds.eLocation2, true);
	}

	SimpleAlert Alert
	{
		get { return ScreenOf<SimpleAlert>(MenuManager.MenuStates.SimpleAlert); }
	}

	[Fact]
	public void ManagerDownloadsCachesFailsAndStops()
	{
		using (Scene())
		{
			AssetBundleManager m = AssetBundleManager.SharedInstance();
			List<float> progress = new List<float>();
			bool? done = null;
			m.downloadAssetBundles(m_croatia, progress.Add, r => done = r);
			FramesUntil(() => done != null);
			Assert.True(done);
			// Progress must pass through at least one value strictly between 0 and 1, and never
			// leave the range 0 to 1.
			Assert.Contains(progress, p => p > 0 && p < 1);
			Assert.All(progress, p => Assert.InRange(p, 0f, 1f));
			Assert.True(m.checkIfAssetAvailable(m_croatia));
			Assert.Contains("Flurry: kFEAssetDownload {Croatia: Download Completed}", Log);
			progress.Clear();
			done = null;
			m.downloadAssetBundles(m_croatia, progress.Add, r => done = r);
			// A cached bundle completes within the call itself, before any frame, and reports no
			// progress.
			Assert.True(done);
			Assert.Empty(progress);

			m_status = 500;
			done = null;
			m.downloadAssetBundles(m_theatre, null, r => done = r);
			FramesUntil(() => done != null);
			Assert.False(done);
			m_status = 200;
			done = null;
			m.downloadAssetBundles(m_theatre, null, r => done = r);
			Frames(3);
			// The network drops three frames into a download, and that download must end as a
			// failure.
			Application.internetReachability = NetworkReachability.NotReachable;
			FramesUntil(() => done != null);
			Assert.False(done);
			Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
			done = null;
			m.downloadAssetBundles(m_theatre, null, r => done = r);
			Frames(3);
			// A stopped download never calls back and leaves nothing cached.
			m.StopDownloadInProgress();
			StandIn.Run(1);
			Assert.Null(done);
			Assert.False(m.checkIfAssetAvailable(m_theatre));
			bool? replaced = null;
			m.downloadAssetBundles(m_theatre, null, r => replaced = r);
			Frames(3);
			// A second request for the same URL while one is running replaces the first: only the
			// newer callback fires.
			m.downloadAssetBundles(m_theatre, null, r => done = r);
			FramesUntil(() => done != null);
			Assert.True(done);
			Assert.Null(replaced);
			string spare = m_theatre.Replace("theatre", "spare");
			// Loading a bundle from cache under a name not used elsewhere must finish without
			// logging any exception.
			m.StartCoroutine(m.loadCachedAssetBundle(spare, "Spare"));
			FramesUntil(() => m.checkIfAssetAvailable(spare));
			Frames(1);
			Assert.DoesNotContain("Exception", Log);
			// Sizes in MB per location: 5.33 for eLocation2, 3.20 for eLocation3, and 1 for the
			// other two.
			Assert.Equal(new[] { 5.33f, 3.20f, 1f, 1f }, new[] { LocationIds.eLocation2, LocationIds.eLocation3, LocationIds.eLocation1, LocationIds.eLocation0 }.Select(m.getAssetBundleSize));
		}
	}

	[Fact]
	public void ScreenDownloadsRetriesAfterFailureAndCloses()
	{
		using (Scene())
		{
			Open();
			Assert.Equal("New Location", m_ui.m_title.text);
			Assert.Equal("Download the seaside location to keep playing.", m_ui.m_description.text);
			Assert.Equal("5.33 MB", m_ui.dataUsageLabel.text);

			m_status = 503;
			m_ui.OnDownLoadButtonClick();
			// The download button hides and the activity indicator shows at once, before any
			// frame.
			Assert.False(m_ui.mDownloadButton.activeSelf);
			Assert.True(m_ui.mActivityIndicator.activeSelf);
			FramesUntil(() => Alert.gameObject.activeSelf);
			// After the failure, the progress label and fill are back at zero.
			Assert.Equal("0%", m_ui.m_downloadPercentageLabel.text);
			Assert.Equal(0f, m_ui.m_fillSprite.fillAmount);
			Assert.Equal(GameConfigManager.SharedInstance().getLocalizedString("connection_error_asset_title"), Alert.m_title.text);
			// Dismissing the error alert returns to the download screen with its button ready for
			// a retry.
			Alert.OnButtonClick();
			Assert.True(m_ui.gameObject.activeSelf);
			Assert.True(m_ui.mDownloadButton.activeSelf);

			m_status = 200;
			m_ui.OnDownLoadButtonClick();
			List<string> seen = new List<string>();
			FramesUntil(() => { seen.Add(m_ui.m_downloadPercentageLabel.text + " " + m_ui.dataUsageLabel.text); return !m_ui.gameObject.activeSelf; });
			// A mid-download line reads like "37% 1.97 MB/5.33 MB": a one- or two-digit percent
			// from 1 to 99, then the MB received over the total.
			Assert.Contains(seen, s => Regex.IsMatch(s, @"^[1-9]\d?% \d\.\d\d MB/5\.33 MB$"));
			// Below receives exactly one close, marked True for a finished download.
			Assert.Equal(new object[] { "AssetDownloadUI:True" }, m_below.m_got);
		}
	}

	[Fact]
	public void CloseAsksDuringADownloadOnly()
	{
		using (Scene())
		{
			Open();
			m_ui.OnDownLoadButtonClick();
			Frames(3);
			// Closing during a download asks for confirmation, and closing the alert resumes the
			// download.
			m_ui.closeAction();
			Assert.True(Alert.gameObject.activeSelf);
			Alert.closeAction();
			Assert.True(m_ui.gameObject.activeSelf);
			string shown = m_ui.m_downloadPercentageLabel.text;
			FramesUntil(() => m_ui.m_downloadPercentageLabel.text != shown);
			// Confirming closes the screen, drops the download so the bundle is not cached, and
			// tells Below False.
			m_ui.closeAction();
			Alert.OnButtonClick();
			Assert.False(m_ui.gameObject.activeSelf);
			StandIn.Run(1);
			Assert.False(Alert.gameObject.activeSelf);
			Assert.False(AssetBundleManager.SharedInstance().checkIfAssetAvailable(m_croatia));
			Assert.Equal(new object[] { "AssetDownloadUI:False" }, m_below.m_got);

			Open();
			Assert.True(m_ui.mDownloadButton.activeSelf && !m_ui.mActivityIndicator.activeSelf);
			// With no download running, close needs no alert and reports a second close to Below.
			m_ui.closeAction();
			Assert.False(m_ui.gameObject.activeSelf);
			Assert.False(Alert.gameObject.activeSelf);
			Assert.Equal(2, m_below.m_got.Count);
		}
	}
}
