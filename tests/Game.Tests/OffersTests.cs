/*
 * Tests the limited-time offers manager using server data written to disk and frames stepped by
 * hand. Each test launches with offer JSON, fetches, and checks the manager's OFFERS list and the
 * per-offer records stored under keys id_<id>. Launch keeps saved files, so records written in one
 * launch are read back in the next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class OffersTests : GameTest
{
	/// <summary>
	/// Gems lasts 90 minutes and is one-time, while Lives lasts 30 and is not; the expiry tests
	/// rely on this difference.
	/// </summary>
	const string kGems = "{ \"id\": 7, \"offer_id\": \"offer_Gems\", \"duration\": 90, \"is_one_time_offer\": true }";
	const string kLives = "{ \"id\": 8, \"offer_id\": \"offer_Lives\", \"duration\": 30, \"is_one_time_offer\": false }";

	void Launch(params string[] offers)
	{
		Restart();
		WriteServerData("{ \"offers\": { \"limited_time\": [" + string.Join(",", offers) + "] } }");
		LimitedTimeOffersManager.SharedInstance();
		Frames(1);
	}

	static LimitedTimeOffersManager Offers => LimitedTimeOffersManager.SharedInstance();
	static Dictionary<string, object> Records => GameConfigManager.SharedInstance().UserOffersConfig;
	static Dictionary<string, object> Record(string key) => (Dictionary<string, object>)Records[key];
	static long Expiry(string key) => Convert.ToInt64(Record(key)["expires_on"]);

	/// <summary>
	/// Two frames after checkForOffers let the fetch finish before the caller asserts.
	/// </summary>
	static void Fetch()
	{
		Offers.checkForOffers();
		Frames(2);
	}

	[Fact]
	public void FetchingStoresOffersAndRecordsKeepsExpiriesDropsUnlistedAndClearsOnNull()
	{
		Launch(kGems, kLives);
		Fetch();
		Assert.Equal(new long[] { 7, 8 }, ((List<object>)Offers.OFFERS["limited_time"]).ConvertAll(o => (long)((Dictionary<string, object>)o)["id"]));
		Assert.Equal(new[] { "id_7", "id_8" }, Records.Keys);
		// Expiry is stored in ticks and must fall within the minute before now plus 90 minutes,
		// since it was set moments earlier.
		Assert.InRange(Expiry("id_7") - DateTime.Now.AddMinutes(90).Ticks, -TimeSpan.TicksPerMinute, 0);
		Assert.InRange(Expiry("id_8") - DateTime.Now.AddMinutes(30).Ticks, -TimeSpan.TicksPerMinute, 0);
		long gems = Expiry("id_7");
		Assert.Contains("Offers received", Log);

		// The saved list still holds both offers. An unreachable fetch changes nothing, while the
		// reachable one drops Lives but keeps Gems' first expiry.
		Launch(kGems);
		Assert.Equal(2, ((List<object>)Offers.OFFERS["limited_time"]).Count);
		Assert.Equal(gems, Expiry("id_7"));
		Application.internetReachability = NetworkReachability.NotReachable;
		Fetch();
		Assert.Equal(2, ((List<object>)Offers.OFFERS["limited_time"]).Count);
		Assert.Equal(new[] { "id_7", "id_8" }, Records.Keys);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Fetch();
		Assert.Single((List<object>)Offers.OFFERS["limited_time"]);
		Assert.Equal(new[] { "id_7" }, Records.Keys);
		Assert.Equal(gems, Expiry("id_7"));

		// A file without an offers key leaves the records alone, while an explicit null clears
		// them.
		Restart();
		WriteServerData("{ }");
		List<string> kept = new List<string>(Records.Keys);
		Fetch();
		Assert.Equal(kept, Records.Keys);
		Restart();
		WriteServerData("{ \"offers\": null }");
		Fetch();
		Assert.Empty(Records);
	}

	[Fact]
	public void UpdateExpiresPassedRecordsAndTheCurrentOfferIsTheUnexpiredOne()
	{
		// A duration of 0 expires Gems at once, leaving Lives as the store's current offer.
		Launch(kGems.Replace("90", "0"), kLives);
		Fetch();
		Assert.Equal(true, Record("id_7")["isExpired"]);
		Assert.False(Record("id_8").ContainsKey("isExpired"));
		Assert.Same(Record("id_8"), Offers.getCurrentAvailbleOfferForLocation(GameLocations.eStore));
		Assert.Equal(8L, Offers.getCurrentAvailbleOfferDetailsForLocation(GameLocations.eStore)["id"]);
		Assert.True(Offers.isOfferExistForLocation(GameLocations.eLevelMap));

		Record("id_8")["expires_on"] = DateTime.Now.AddSeconds(-1).Ticks;
		Frames(1);
		Launch(kGems, kLives);
		Assert.Equal(true, Record("id_7")["isExpired"]);
		Assert.Equal(true, Record("id_8")["isExpired"]);
		Assert.Null(Offers.getCurrentAvailbleOfferForLocation(GameLocations.eStore));
		Assert.False(Offers.isOfferExistForLocation(GameLocations.eLevelMap));
	}

	[Fact]
	public void SetOfferAsExpiredEndsOnlyAOneTimeOffer()
	{
		Launch(kGems, kLives);
		Fetch();
		// Lower-case ids are passed while the data uses offer_Gems, so the test expects the match
		// to ignore case, and only the one-time Gems record becomes expired.
		Offers.setOfferAsExpired("offer_gems");
		Offers.setOfferAsExpired("offer_lives");
		Launch(kGems, kLives);
		Assert.Equal(true, Record("id_7")["isExpired"]);
		Assert.False(Record("id_8").ContainsKey("isExpired"));
		Assert.Same(Record("id_8"), Offers.getCurrentAvailbleOfferForLocation(GameLocations.eStore));
	}
}
