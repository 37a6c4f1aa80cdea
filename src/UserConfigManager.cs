/*
 * Keeps balances and energy as longs through PreferenceManager, reading each from PlayerPrefs on
 * every call, with 0 when nothing is saved. The collectables list is loaded once into memory and
 * written back whole as JSON after each change.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's balances, energy and owned collectables, saved through PlayerPrefs.
/// </summary>
public class UserConfigManager
{
	private static UserConfigManager m_globalRef = null;

	private const string kPrefKeyCash = "user_cash_balance";
	private const string kPrefKeyGoldBar = "user_gold_bar_balance";
	private const string kPrefKeyEnergy = "user_energy_count";
	private const string kPrefKeyCollectables = "user_collectables";

	private List<object> m_collectables;

	private UserConfigManager()
	{
		if (PlayerPrefs.HasKey(kPrefKeyCollectables))
		{
			// Saved JSON that is invalid or not an array gives null here and so an empty list.
			m_collectables = MiniJSON.Json.Deserialize(PlayerPrefs.GetString(kPrefKeyCollectables)) as List<object>;
		}
		if (m_collectables == null)
		{
			m_collectables = new List<object>();
		}
	}

	public static UserConfigManager SharedInstance()
	{
		if (m_globalRef == null)
		{
			m_globalRef = new UserConfigManager();
		}
		return m_globalRef;
	}

	public long getUserCashBalance()
	{
		return PreferenceManager.SharedReference().getPreference<long>(kPrefKeyCash, 0);
	}

	public void setUserCashBalance(long balance)
	{
		PreferenceManager.SharedReference().setPreference<long>(kPrefKeyCash, balance);
	}

	public long getUserGoldBarBalance()
	{
		return PreferenceManager.SharedReference().getPreference<long>(kPrefKeyGoldBar, 0);
	}

	public void setUserGoldBarBalance(long balance)
	{
		PreferenceManager.SharedReference().setPreference<long>(kPrefKeyGoldBar, balance);
	}

	public long getCurrentEnergyCount()
	{
		return PreferenceManager.SharedReference().getPreference<long>(kPrefKeyEnergy, 0);
	}

	// There is no energy cap here, so the exception flag changes nothing.
	public void setCurrentEnergyCountException(int count, bool isException)
	{
		PreferenceManager.SharedReference().setPreference<long>(kPrefKeyEnergy, count);
	}

	public void unLockedCollectable(int id)
	{
		Dictionary<string, object> entry = new Dictionary<string, object>();
		// Stored as long, the type MiniJSON gives back for whole numbers, so fresh and reloaded
		// entries look alike. Unlocking the same id twice adds a second entry.
		entry["id"] = (long)id;
		m_collectables.Add(entry);
		saveCollectables();
	}

	public List<object> userCollectables()
	{
		// This is the live list, not a copy. Changes made through it are saved only with the next
		// unlock or show change.
		return m_collectables;
	}

	public void setShowCollectable(int id, bool show)
	{
		for (int i = 0; i < m_collectables.Count; i++)
		{
			Dictionary<string, object> entry = m_collectables[i] as Dictionary<string, object>;
			// Every entry with the id is updated, so duplicates stay in step. An unknown id
			// changes nothing, but the list is still saved.
			if (System.Convert.ToInt32(entry["id"]) == id)
			{
				entry["show"] = show;
			}
		}
		saveCollectables();
	}

	private void saveCollectables()
	{
		PlayerPrefs.SetString(kPrefKeyCollectables, MiniJSON.Json.Serialize(m_collectables));
		PlayerPrefs.Save();
	}
}
