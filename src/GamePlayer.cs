/*
 * Reads and saves the current level number through PreferenceManager, with 1 as the default, and
 * finds that level's location by scanning the config's level list for a matching id.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The player's current level (saved) and the location it belongs to.
/// </summary>
public class GamePlayer
{
	private static GamePlayer m_globalRef = null;

	private const string kPrefKeyCurrentLevel = "current_level_number";

	public static GamePlayer SharedInstance()
	{
		if (m_globalRef == null)
		{
			m_globalRef = new GamePlayer();
		}
		return m_globalRef;
	}

	public int CurrentLevelNumber
	{
		get { return PreferenceManager.SharedReference().getPreference<int>(kPrefKeyCurrentLevel, 1); }
		set { PreferenceManager.SharedReference().setPreference<int>(kPrefKeyCurrentLevel, value); }
	}

	public LocationIds CurrentLocationId
	{
		get
		{
			int level = CurrentLevelNumber;
			List<object> levels = GameConfigManager.SharedInstance().LevelConfig;
			for (int i = 0; i < levels.Count; i++)
			{
				Dictionary<string, object> entry = (Dictionary<string, object>)levels[i];
				if (Convert.ToInt32(entry["id"]) == level)
				{
					return (LocationIds)Convert.ToInt32(entry["location"]);
				}
			}
			// A level with no entry in the config, for example a saved level beyond the last id,
			// falls back to the first location.
			return LocationIds.eLocation0;
		}
	}
}
