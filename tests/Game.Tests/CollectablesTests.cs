/*
 * Tests the collectables album and manager. Album builds six wired image-fetcher slots.
 * setDetails(id, slot) fills a slot for a collectable id and shows it: locked entries show a price
 * or goal, owned ones load artwork from disk or a fake proxy, and only coin-priced entries can be
 * bought. The last test covers level-based unlocking and the manager's config lookups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using P = CollectablesManager.CollectableParams;

public class CollectablesTests : GameTest
{
	/// <summary>
	/// The album stays inactive until all six slots are wired and is activated last, so whatever
	/// the collection does on becoming active finds every slot in place.
	/// </summary>
	CollectableCollection Album()
	{
		GameScene.Build();
		GameObject album = new GameObject("Album");
		album.SetActive(false);
		CollectableCollection collection = album.AddComponent<CollectableCollection>();
		collection.m_collectables = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject slot = collection.m_collectables[i] = new GameObject("Slot" + i);
			slot.transform.parent = album.transform;
			GameScene.Wire(slot.AddComponent<CollectableImageFetcher>(), slot);
		}
		album.SetActive(true);
		return collection;
	}

	static CollectableImageFetcher Slot(CollectableCollection c, int i) { return c.m_collectables[i].GetComponent<CollectableImageFetcher>(); }

	/// <summary>
	/// Writes a size by size PNG named after the artwork into the data folder, as if it had been
	/// downloaded before.
	/// </summary>
	void SavedArt(string name, int size)
	{
		Directory.CreateDirectory(m_dataPath);
		File.WriteAllBytes(Path.Combine(m_dataPath, name + ".png"), Png(size, size));
	}

	static bool Owned(int id) { return CollectablesManager.SharedInstance().isCollectableUnlocked(id); }

	[Fact]
	public void AlbumHidesAndPlacesSlotsAndShowsLockedOnes()
	{
		CollectableCollection c = Album();
		Assert.All(c.m_collectables, s => Assert.False(s.activeSelf));
		// Slots start hidden, and the first four alternate between x = -120 and x = 120.
		Assert.Equal(new[] { -120f, 120f, -120f, 120f }, c.m_collectables.Take(4).Select(s => s.transform.localPosition.x));
		// Ids 1, 3 and 5 go to slots 0 to 2, and only those slots become visible.
		c.setDetails(1, 0);
		c.setDetails(3, 1);
		c.setDetails(5, 2);
		Assert.Equal(new[] { true, true, true, false, false, false }, c.m_collectables.Select(s => s.activeSelf));
		foreach (int i in new[] { 0, 1 })
		{
			CollectableImageFetcher f = Slot(c, i);
			Assert.True(f.m_buttonContainer.activeSelf && f.questionMarkContainer.activeSelf);
			Assert.False(f.m_descriptionContainer.activeSelf || f.m_Image.gameObject.activeSelf || f.m_activityIndicator.activeSelf);
		}
		// Id 1 is bought for 100 coins and id 3 is earned by finishing 2 levels. Both show the buy
		// button and the question mark until owned.
		Assert.Equal("Buy the film reel for coins.|100", Slot(c, 0).m_description.text + "|" + Slot(c, 0).mCount.text);
		Assert.Equal("Finish 2 levels to earn the passport stamp.|2", Slot(c, 1).m_description.text + "|" + Slot(c, 1).mCount.text);
		CollectableImageFetcher t2 = Slot(c, 2);
		// Id 5 is won in a contest, so it shows its description but no buy button.
		Assert.Equal("Win a contest to get the star trophy.", t2.m_description.text);
		Assert.True(t2.m_descriptionContainer.activeSelf && t2.questionMarkContainer.activeSelf);
		Assert.False(t2.m_buttonContainer.activeSelf);
	}

	[Fact]
	public void OwnedArtworkIsReadFromDiskOrFetchedAndSaved()
	{
		List<string> asked = new List<string>();
		// Only the film reel artwork is served, as a 3 by 3 PNG. Every other URL gets 404, and
		// each requested URL is recorded.
		using (new TestProxy(url => { lock (asked) asked.Add(url); return url.EndsWith("collectible_film_reel.png") ? Tuple.Create(200, Png(3, 3)) : Tuple.Create(404, new byte[0]); }))
		{
			CollectableCollection c = Album();
			SavedArt("collectible_clapperboard", 5);
			foreach (int id in new[] { 1, 2, 3 })
			{
				UserConfigManager.SharedInstance().unLockedCollectable(id);
			}
			// Id 2's artwork is already on disk, so its 5-pixel texture is in place without
			// waiting a frame.
			c.setDetails(2, 0);
			Assert.Equal(5, ((Texture2D)Slot(c, 0).m_Image.mainTexture).width);
			c.setDetails(1, 1);
			c.setDetails(3, 2);
			CollectableImageFetcher f = Slot(c, 1), bad = Slot(c, 2);
			// Fetching art shows the image and the indicator with "Downloading..." until the file
			// arrives.
			Assert.True(f.m_Image.gameObject.activeSelf && f.m_activityIndicator.activeSelf);
			Assert.Equal("Downloading...", f.m_description.text);
			Assert.Null(f.m_Image.mainTexture);
			FramesUntil(() => f.m_Image.mainTexture != null && Log.Contains("Error attempting"));
			Assert.Contains("http://www.collectibles-host.example/fan/collectibles/collectible_film_reel.png", asked);
			Assert.Equal(3, ((Texture2D)f.m_Image.mainTexture).width);
			// A fetched image is also saved under its name in the data folder, byte for byte.
			Assert.Equal(Png(3, 3), File.ReadAllBytes(Path.Combine(m_dataPath, "collectible_film_reel.png")));
			Assert.Equal("The film reel is yours.", f.m_description.text);
			Assert.False(f.m_activityIndicator.activeSelf);
			// Id 3's fetch gets 404, and its slot keeps the downloading state with no texture.
			Assert.Null(bad.m_Image.mainTexture);
			Assert.Equal("Downloading...", bad.m_description.text);
			Assert.True(bad.m_activityIndicator.activeSelf);

			Application.internetReachability = NetworkReachability.NotReachable;
			UserConfigManager.SharedInstance().unLockedCollectable(4);
			c.setDetails(4, 3);
			// Offline, the missing artwork is not requested at all; only a "not reachable" log
			// appears.
			FramesUntil(() => Log.Contains("not reachable"));
			Assert.DoesNotContain(asked, url => url.EndsWith("collectible_stage_mask.png"));
			Assert.Null(Slot(c, 3).m_Image.mainTexture);
		}
	}

	[Fact]
	public void BuyingTakesThePriceOnlyWhenCoveredAndOnlyForCoins()
	{
		CollectableCollection c = Album();
		SavedArt("collectible_film_reel", 4);
		((Dictionary<string, object>)((List<object>)GameConfigManager.SharedInstance().CollectablesInfo["collectibles"])[0])["count"] = 50L;
		UserConfigManager users = UserConfigManager.SharedInstance();
		c.setDetails(1, 0);
		c.setDetails(3, 1);
		CollectableImageFetcher f = Slot(c, 0);
		users.setUserCashBalance(30);
		f.onBuyButtonClick();
		Assert.Equal(30, users.getUserCashBalance());
		Assert.False(Owned(1));
		users.setUserCashBalance(120);
		f.onBuyButtonClick();
		// Id 3 is earned by levels, so buying it takes nothing and adds no entry.
		Slot(c, 1).onBuyButtonClick();
		Assert.Equal(70, users.getUserCashBalance());
		// Exactly one owned entry is stored, for id 1 with show set to true.
		Dictionary<string, object> entry = (Dictionary<string, object>)Assert.Single(users.userCollectables());
		Assert.Equal(1, Convert.ToInt32(entry["id"]));
		Assert.Equal(true, entry["show"]);
		Assert.True(f.m_Image.gameObject.activeSelf && f.m_Image.mainTexture != null);
		Assert.False(f.m_buttonContainer.activeSelf || f.questionMarkContainer.activeSelf);
	}

	[Fact]
	public void SharingOpensTheShareScreenOnlyForOwned()
	{
		CollectableCollection c = Album();
		UserInterface share = ScreenOf<UserInterface>(MenuManager.MenuStates.CollectableShare);
		SavedArt("collectible_film_reel", 4);
		UserConfigManager.SharedInstance().unLockedCollectable(1);
		c.setDetails(2, 0);
		c.setDetails(1, 1);
		// Id 2 is not owned, so sharing does nothing, not even the click sound.
		Slot(c, 0).onShareButtonClick();
		Assert.False(share.gameObject.activeSelf || Log.Contains("eClickSound"));
		Slot(c, 1).onShareButtonClick();
		Assert.Contains("Sound: play eClickSound", Log);
		Assert.True(share.gameObject.activeSelf);
	}

	[Fact]
	public void LevelsUnlockByLevelCollectablesOnceAndConfigIsRead()
	{
		CollectablesManager m = CollectablesManager.SharedInstance();
		GameConfigManager.SharedInstance().LevelProgress = new List<object> { 1L, 2L, 3L, 4L };
		// The second call over the same four levels must not add id 3 again.
		m.updateCollectables();
		m.updateCollectables();
		Assert.Equal(new[] { 3 }, UserConfigManager.SharedInstance().userCollectables().Select(e => Convert.ToInt32(((Dictionary<string, object>)e)["id"])));
		GameConfigManager.SharedInstance().LevelProgress.Add(5L);
		m.updateCollectables();
		// A fifth finished level adds id 4 and nothing else.
		Assert.True(Owned(3) && Owned(4) && !Owned(1) && !Owned(5));
		Assert.Equal(2, UserConfigManager.SharedInstance().userCollectables().Count);
		// Reads every parameter of id 4 in enum order, from name and id through to the goal text.
		Assert.Equal("collectible_stage_mask|4|1|5|You earned the stage mask.|I earned a stage mask!|Finish 5 levels to earn the stage mask.", string.Join("|", Enum.GetValues<P>().Select(p => m.collectableValue(4, p))));
		// An id with no config entry gives null.
		Assert.Null(m.collectableValue(9, P.eId));
		Assert.Equal(6, m.COLLECTABLE_COUNT);
	}
}
