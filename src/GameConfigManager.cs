/*
 * Loads the shipped JSON config once, on the first SharedInstance call, and keeps beside it three
 * saved sections (level progress, offers, user offers) that are read from PlayerPrefs at start and
 * written back whole on each assignment. The config lookups index straight into the parsed tree,
 * so a missing key or a value of another shape throws; only getLocalizedString falls back, giving
 * the key itself. Contest progress is read from a file in the persistent data folder and
 * afterwards only held in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The shipped config (game_config.json beside the program) and the saved state kept with it.
/// </summary>
public class GameConfigManager
{
	private static GameConfigManager m_globalRef = null;

	private const string kPrefKeyLevelProgress = "game_config_level_progress";
	private const string kPrefKeyOffers = "game_config_offers";
	private const string kPrefKeyUserOffers = "game_config_user_offers";

	private Dictionary<string, object> m_config;
	private Dictionary<string, object> m_strings;
	private Dictionary<string, object> m_collectablesInfo;
	private List<object> m_levelProgress;
	private Dictionary<string, object> m_offersConfig;
	private Dictionary<string, object> m_userOffersConfig;
	private Dictionary<string, object> m_contestConfig;

	private GameConfigManager()
	{
		// The config is read from beside the executable. A missing file throws here, and invalid
		// JSON gives null, so the next line throws; either way m_globalRef stays null and the next
		// SharedInstance call tries again.
		string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "game_config.json"));
		m_config = (Dictionary<string, object>)MiniJSON.Json.Deserialize(text);
		m_strings = (Dictionary<string, object>)m_config["strings"];
		m_collectablesInfo = new Dictionary<string, object>();
		m_collectablesInfo["collectibles"] = m_config["collectibles"];

		// Saved JSON that is invalid or of another shape gives null through the as cast and so an
		// empty collection, as for the two offer sections below.
		m_levelProgress = loadSaved(kPrefKeyLevelProgress) as List<object>;
		if (m_levelProgress == null)
		{
			m_levelProgress = new List<object>();
		}
		m_offersConfig = loadSaved(kPrefKeyOffers) as Dictionary<string, object>;
		if (m_offersConfig == null)
		{
			m_offersConfig = new Dictionary<string, object>();
		}
		m_userOffersConfig = loadSaved(kPrefKeyUserOffers) as Dictionary<string, object>;
		if (m_userOffersConfig == null)
		{
			m_userOffersConfig = new Dictionary<string, object>();
		}

		// Written by ContestManager.saveContestProgress; no file means no contest yet.
		string contestPath = Path.Combine(Application.persistentDataPath, "local_data.json");
		if (File.Exists(contestPath))
		{
			// Invalid contents leave the contest section null, as with no file.
			m_contestConfig = MiniJSON.Json.Deserialize(File.ReadAllText(contestPath)) as Dictionary<string, object>;
		}
	}

	public static GameConfigManager SharedInstance()
	{
		if (m_globalRef == null)
		{
			m_globalRef = new GameConfigManager();
		}
		return m_globalRef;
	}

	public Dictionary<string, object> CollectablesInfo
	{
		get { return m_collectablesInfo; }
	}

	public List<object> LevelConfig
	{
		get { return (List<object>)m_config["levels"]; }
	}

	public List<object> LevelProgress
	{
		get { return m_levelProgress; }
		set
		{
			m_levelProgress = value;
			// Unlike the offer setters, this keeps a null as given: the getter then returns null,
			// while the saved "null" reads back as an empty list on the next start.
			save(kPrefKeyLevelProgress, m_levelProgress);
		}
	}

	public Dictionary<string, object> OffersConfig
	{
		get { return m_offersConfig; }
		set
		{
			m_offersConfig = value != null ? value : new Dictionary<string, object>();
			save(kPrefKeyOffers, m_offersConfig);
		}
	}

	public Dictionary<string, object> UserOffersConfig
	{
		get { return m_userOffersConfig; }
		set
		{
			m_userOffersConfig = value != null ? value : new Dictionary<string, object>();
			save(kPrefKeyUserOffers, m_userOffersConfig);
		}
	}

	// Kept in memory only; ContestManager writes it to local_data.json itself.
	public Dictionary<string, object> ContestConfig
	{
		get { return m_contestConfig; }
		set { m_contestConfig = value; }
	}

	public string getLocalizedString(string key)
	{
		object text;
		if (m_strings.TryGetValue(key, out text))
		{
			return text.ToString();
		}
		return key;
	}

	public int facebookRewardCoinCount()
	{
		// Convert takes the long that MiniJSON gives for whole numbers, and rounds a double to
		// even: 2.5 becomes 2.
		return Convert.ToInt32(m_config["facebook_reward_coin_count"]);
	}

	public string getURLForCroatia()
	{
		return ((Dictionary<string, object>)m_config["bundle_urls"])["croatia"].ToString();
	}

	public string getURLForTheatre()
	{
		return ((Dictionary<string, object>)m_config["bundle_urls"])["theatre"].ToString();
	}

	// Used by AdManager: the reward of one watched video, keyed by the ProductType name.
	public int rewardVideoCount(ProductType type)
	{
		// eGoldBar looks up the key "eGoldBar"; a name missing from reward_video_counts throws
		// KeyNotFoundException.
		return Convert.ToInt32(((Dictionary<string, object>)m_config["reward_video_counts"])[type.ToString()]);
	}

	private static object loadSaved(string key)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return null;
		}
		return MiniJSON.Json.Deserialize(PlayerPrefs.GetString(key));
	}

	private static void save(string key, object value)
	{
		PlayerPrefs.SetString(key, MiniJSON.Json.Serialize(value));
		PlayerPrefs.Save();
	}
}
