/*
 * Stores typed preferences in PlayerPrefs as invariant-culture strings and converts them back with
 * Convert.ChangeType, so a value reads back as any type that can parse its text. PreferenceKeys
 * only names shared keys.
 */
using System;
using System.Globalization;
using UnityEngine;

public static class PreferenceKeys
{
	public const string kPrefKeyFbLoginBonus = "fb_login_bonus";
	public const string kPrefKeyVersionUpgradeRewardType = "version_upgrade_reward_type";
	public const string kPrefKeyVersionUpgradeRewardCount = "version_upgrade_reward_count";
}

/// <summary>
/// Typed preferences kept as PlayerPrefs strings.
/// </summary>
public class PreferenceManager
{
	private static PreferenceManager m_globalRef = null;

	public static PreferenceManager SharedReference()
	{
		if (m_globalRef == null)
		{
			m_globalRef = new PreferenceManager();
		}
		return m_globalRef;
	}

	public T getPreference<T>(string key, T defaultValue)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return defaultValue;
		}
		// Text that does not parse as T, such as "abc" read as int, throws FormatException instead
		// of giving the default.
		return (T)Convert.ChangeType(PlayerPrefs.GetString(key), typeof(T), CultureInfo.InvariantCulture);
	}

	public void setPreference<T>(string key, T value)
	{
		PlayerPrefs.SetString(key, Convert.ToString(value, CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
	}

	public bool isPreferenceAvailable(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public void deleteKeyInPreference(string key)
	{
		PlayerPrefs.DeleteKey(key);
		PlayerPrefs.Save();
	}
}
