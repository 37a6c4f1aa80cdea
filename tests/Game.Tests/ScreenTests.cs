/*
 * Tests several UI screens and effects by building the game scene, opening screens through the UI
 * manager and stepping frames or simulated time. It then checks labels, scale, positions,
 * visibility, rewards and the captured log. Some tests use bare GameObjects instead of the scene,
 * and the last compares the game's GZip helper with the system gzip program in both directions.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Text;
using UnityEngine;
using Xunit;
using G = GamePlay.GamePlayStates;
using S = MenuManager.MenuStates;

public class ScreenTests : GameTest
{
	/// <summary>
	/// Opens a screen going forward, passing data it reads on open, such as a title Hashtable, a
	/// location id or a tip string.
	/// </summary>
	static void Open(S state, object data) { UserInterfaceMangement.Instance().displayUI(state, UserInterfaceMangement.FlowDirection.Forward, data); }
	static long Cash { get { return UserConfigManager.SharedInstance().getUserCashBalance(); } }
	static bool On(Component c) { return c.gameObject.activeSelf; }
	static void Tablet() { Screen.width = 2048; Screen.height = 1536; }

	[Fact]
	public void SignInPopupRewardsFacebookOnce()
	{
		GameScene.Build();
		var fb = ScreenOf<UserInterface>(S.FacebookConnect);
		var popup = ScreenOf<SocialNetworkLogin>(S.SocialNetworkLogin);
		var alert = ScreenOf<SimpleAlert>(S.SimpleImageAlert);
		Open(S.SocialNetworkLogin, new Hashtable { { "title", "T" }, { "description", "D" } });
		Assert.Equal("T D", popup.m_title.text + " " + popup.m_messagelabel.text);
		// On the phone-shaped screen the popup's x scale is 0.714; after the switch to the tablet
		// size it is 0.64.
		Assert.Equal(new Vector3(0.714f, 0.3f, 0.8f), popup.transform.localScale);
		popup.OnFacebookButtonClick();
		Assert.True(On(fb) && Log.Contains("Sound: play eClickSound"));
		// Closing Facebook connect without signing in returns to the popup with no reward alert.
		fb.closeAction();
		Frames(2);
		Assert.True(On(popup) && !On(alert));
		popup.OnFacebookButtonClick();
		// After sign-in, closing shows an alert with a bonus of 50, paid on the button click and
		// recorded in kPrefKeyFbLoginBonus, so a later sign-in pays nothing.
		FacebookInterface.SharedInstance().SignIn("fb_1");
		fb.closeAction();
		Frames(1);
		Assert.True(On(alert) && alert.m_count.text == "50");
		long cash = Cash;
		alert.OnButtonClick();
		Assert.Equal(cash + 50, Cash);
		Assert.True(PreferenceManager.SharedReference().getPreference<bool>(PreferenceKeys.kPrefKeyFbLoginBonus, false) && !On(popup));
		Open(S.SocialNetworkLogin, null);
		popup.OnFacebookButtonClick();
		fb.closeAction();
		Assert.False(On(popup) || On(alert));
		Assert.Equal(cash + 50, Cash);
		Tablet();
		Open(S.SocialNetworkLogin, null);
		Assert.Equal(new Vector3(0.64f, 0.3f, 0.8f), popup.transform.localScale);
		// The Google button leaves the popup on for the current frame; it goes only after the next
		// frame.
		popup.OnGoogleButtonClick();
		Assert.True(On(popup));
		Frames(1);
		Assert.False(On(popup));
	}

	[Fact]
	public void LocationCompleteRevealsAndContinues()
	{
		GameScene.Build();
		var panel = ScreenOf<UserInterface>(S.TransistionPanel);
		var end = ScreenOf<MannatEndUI>(S.MannatEndUI);
		var me = GamePlayer.SharedInstance();
		me.CurrentLevelNumber = 4;
		Open(S.MannatEndUI, LocationIds.eLocation1);
		StandIn.Run(0.5f);
		end.closeAction();
		Open(S.MannatEndUI, LocationIds.eLocation1);
		Assert.Contains("the studio!", end.m_description.text);
		// For eLocation1, only the background at index 1 shows both its top and bottom.
		var bg = end.mLocationbackgrounds;
		for (int i = 0; i < bg.Length; i++)
			Assert.Equal(i == 1, bg[i].topBackGround.activeSelf && bg[i].bottomBackGround.activeSelf);
		// Each reveal stage is awaited in turn: the character appears at x -620, then moves to
		// (0,-200,0) as the passport and text show, then the continue button appears and fades to
		// full alpha.
		FramesUntil(() => end.m_gaurav.activeSelf);
		Assert.Equal(-620f, end.m_gaurav.transform.localPosition.x);
		Assert.False(end.m_passport.activeSelf || On(end.text) || end.m_continueButton.activeSelf);
		FramesUntil(() => end.m_passport.activeSelf);
		Assert.Equal(new Vector3(0, -200, 0), end.m_gaurav.transform.localPosition);
		Assert.True(On(end.text));
		FramesUntil(() => end.m_continueButton.activeSelf);
		Assert.Equal(150f, end.text.transform.localPosition.x);
		FramesUntil(() => end.m_continueButton.GetComponent<UIWidget>().alpha == 1f);
		StandIn.Run(1);
		Assert.Equal(210f, end.m_continueButton.transform.localPosition.x);
		// Continuing plays the click, stops music, advances the level from 4 to 5 and shows the
		// transition panel. For eLocation2 at level 8, the level stays 8.
		end.OnContinueButtonClick();
		Assert.Contains("Sound: play eClickSound\nSound: stop music", Log);
		Assert.Equal(5, me.CurrentLevelNumber);
		Assert.True(On(panel));
		me.CurrentLevelNumber = 8;
		Open(S.MannatEndUI, LocationIds.eLocation2);
		StandIn.Run(6);
		Assert.True(end.m_continueButton.activeSelf && !end.m_passport.activeSelf);
		end.OnContinueButtonClick();
		Assert.Equal(8, me.CurrentLevelNumber);
		end.closeAction();
		// With null data the description falls back to the mannat_30_desc localized string.
		Open(S.MannatEndUI, null);
		Assert.Equal(GameConfigManager.SharedInstance().getLocalizedString("mannat_30_desc"), end.m_description.text);
	}

	[Fact]
	public void BoosterTipLastsThroughBoosters()
	{
		GameScene.Build();
		var play = UserInterfaceMangement.Instance().getManager().m_gamePlay;
		play.GamePlayState = G.BoosterBomber;
		var tip = ScreenOf<BoosterTipsUI>(S.BoosterTipsUI);
		Open(S.BoosterTipsUI, "Tip");
		Assert.True(tip.m_tipLabel.text == "Tip" && !tip.m_closeButton.activeSelf && tip.m_panel.height == 78);
		// The tip stays open through each booster state and closes one frame after play returns to
		// Playing.
		foreach (G state in new[] { G.BoosterBomber, G.BoosterSwapper, G.BoosterReplacer })
		{
			play.GamePlayState = state;
			Frames(2);
			Assert.True(On(tip));
		}
		play.GamePlayState = G.Playing;
		Frames(1);
		Assert.False(On(tip));
		Tablet();
		Open(S.BoosterTipsUI, "x");
		Assert.Equal(136f, tip.m_Container.transform.localPosition.y);
	}

	[Fact]
	public void GestureBarFillsThenPunches()
	{
		var bar = new GameObject("Bar");
		var fill = new GameObject("Fill");
		fill.transform.parent = bar.transform;
		var scale = fill.transform.localScale = new Vector3(2, 2, 1);
		var sprite = fill.AddComponent<UISprite>();
		// After six frames the fill is near half. Once it is full, the fill's scale is punched
		// away from (2,2,1) and returns to it after 1.1 more seconds.
		bar.AddComponent<GestureSingleUnit>().animateBar();
		Frames(6);
		Assert.InRange(sprite.fillAmount, 0.45f, 0.55f);
		FramesUntil(() => sprite.fillAmount == 1f);
		Frames(8);
		Assert.NotEqual(scale, fill.transform.localScale);
		StandIn.Run(1.1f);
		Assert.Equal(scale, fill.transform.localScale);
	}

	[Fact]
	public void GlazeBreakPushesPiecesThenGoes()
	{
		var glaze = new GameObject("Glaze");
		glaze.SetActive(false);
		var anim = glaze.AddComponent<GlazeBreakAnimation>();
		anim.glazeBrokenPieces = new Rigidbody2D[3];
		for (int i = 0; i < 3; i++)
		{
			var piece = new GameObject("Piece");
			piece.transform.parent = glaze.transform;
			anim.glazeBrokenPieces[i] = piece.AddComponent<Rigidbody2D>();
		}
		// Activating the glaze applies one force to each piece, with both components in
		// -1000..999. The object is gone between frame 11 and frame 13.
		glaze.SetActive(true);
		foreach (Rigidbody2D piece in anim.glazeBrokenPieces)
		{
			Assert.Single(piece.forces);
			Assert.True(Mathf.Min(piece.forces[0].x, piece.forces[0].y) >= -1000 && Mathf.Max(piece.forces[0].x, piece.forces[0].y) <= 999);
		}
		Frames(11);
		Assert.NotNull(GameObject.Find("Glaze"));
		Frames(2);
		Assert.Null(GameObject.Find("Glaze"));
	}

	static byte[] Gzip(string args, byte[] bytes)
	{
		// Runs /bin/gzip with the given arguments, writing the bytes to stdin and closing it so
		// gzip sees end of input before all of stdout is read.
		var gz = Process.Start(new ProcessStartInfo("/bin/gzip", args) { RedirectStandardInput = true, RedirectStandardOutput = true });
		gz.StandardInput.BaseStream.Write(bytes, 0, bytes.Length);
		gz.StandardInput.Close();
		var output = new System.IO.MemoryStream();
		gz.StandardOutput.BaseStream.CopyTo(output);
		gz.WaitForExit();
		return output.ToArray();
	}

	[Fact]
	public void GZipMatchesTheGzipTool()
	{
		GZip.InitializeAndroidGZip();
		string text = "Level 7 — café, naïve, Ünïcödé ✓";
		// Compress output, once Base64-decoded, must inflate with gzip -dc, and gzip -c output,
		// once Base64-encoded, must come back through DecompressBase64.
		Assert.Equal(text, Encoding.UTF8.GetString(Gzip("-dc", Convert.FromBase64String(GZip.Compress(text)))));
		Assert.Equal(text, GZip.DecompressBase64(Convert.ToBase64String(Gzip("-c", Encoding.UTF8.GetBytes(text)))));
	}
}
