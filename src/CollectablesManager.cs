/*
 * Lazily created singleton that reads the "collectibles" list from the game config and answers
 * lookups by collectable id. updateCollectables compares each by-level collectable's required
 * count with the number of level-progress entries. It records each newly reached one as unlocked
 * in the user config. Unlock state is read back by scanning the user's collectable list for a
 * matching id.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectablesManager : System.IDisposable
{
    /// <summary>
    /// Created on the first SharedInstance call and never cleared afterwards, so the config list is
    /// read only once.
    /// </summary>
    private static CollectablesManager m_globalRef = null;
    private List<object>    m_collectablesInfo = null;
    
    private CollectablesManager()
    {
		// If "collectibles" is missing or not a List<object>, the field ends up null and
		// COLLECTABLE_COUNT reports 0.
		m_collectablesInfo = GameConfigManager.SharedInstance().CollectablesInfo["collectibles"] as List<object>;
        
    }

	/// <summary>
	/// Maps a parameter to its dictionary key; any value without its own case falls back to "id".
	/// </summary>
	string getParamsString(CollectableParams p)
	{
		string retString =  "id";
		switch (p) {
		case CollectableParams.eCount:
			retString = "count";
			break;
		case CollectableParams.eImageName:
			retString = "image_name";
			break;
		case CollectableParams.eUnlockType:
			retString = "unlock_type";
			break;
		case CollectableParams.eUnlockMessage:
			retString = "unlock_message";
			break;
		case CollectableParams.eLockMessage:
			retString = "lock_message";
			break;
		case CollectableParams.eShareMessage:
			retString = "share_message";
			break;
		case CollectableParams.eId:
			retString = "id";
			break;
		default:
			retString = "id";
			break;
		}
		return retString;
	}

    public static CollectablesManager SharedInstance() 
    {
        if (m_globalRef == null) 
        {
          m_globalRef = new CollectablesManager();
        }
        
        return m_globalRef;
    }

    public int COLLECTABLE_COUNT
    {
        get
        {
            if (m_collectablesInfo != null)
                return m_collectablesInfo.Count;
            else 
                return 0;
        }
    }
    public void Dispose()
    {
 
    }
	
	/// <summary>
	/// Linear scan for the first entry whose "id" converts to the given id; returns null when none
	/// matches. Each entry scanned must be a dictionary holding "id", and a match must also hold
	/// the requested key, or the indexer throws.
	/// </summary>
	public object collectableValue(int id,CollectableParams param)
	{
		object retParam = null;
		for (int i =0;i<m_collectablesInfo.Count; i++)
		{
			Dictionary<string,object> dict = m_collectablesInfo[i] as Dictionary<string,object>;
			int Id = System.Convert.ToInt32(dict[getParamsString(CollectableParams.eId)]);
			if(id == Id)
			{
				retParam = dict[getParamsString(param)];
				break;
			}
		}
		return retParam;
	}

	public void updateCollectables()
	{
		
		int levelProgressCount = GameConfigManager.SharedInstance ().LevelProgress.Count;

		for (int  i = 0;i<m_collectablesInfo.Count;i++) 
		{ 
			Dictionary<string,object> dict = m_collectablesInfo[i] as Dictionary<string,object>;
			int id = System.Convert.ToInt32(dict["id"]);
			// Each lookup rescans the list by id, so duplicate ids resolve to the first matching
			// entry.
			int unlockType = System.Convert.ToInt32(collectableValue(id,CollectableParams.eUnlockType));			
			//unlock by level
			if (unlockType == (int)CollectableUnlockType.eByLevel) {
				int levelCount = System.Convert.ToInt32(collectableValue(id,CollectableParams.eCount));
				// Example: a count of 3 unlocks once LevelProgress holds 3 or more entries.
				if (levelCount <= levelProgressCount) {
					// Checking first keeps repeated calls from recording the same id again.
					if (!isCollectableUnlocked(id))
						UserConfigManager.SharedInstance().unLockedCollectable(id);
				}
			}



		}
	}

	/// <summary>
	/// True as soon as any user entry's "id" matches; a null user list means nothing is unlocked.
	/// </summary>
	public bool isCollectableUnlocked(int id)
	{
		bool retBool = false;
		List<object> list = UserConfigManager.SharedInstance().userCollectables();
		if (list != null) {
			for (int i =0;i<list.Count; i++) 
			{
				Dictionary<string,object> dict = list[i] as Dictionary<string,object>;
				int Id = System.Convert.ToInt32(dict["id"]);
				if(Id == id) // it is unlocked
				{
					retBool = true;
					break;
				}
			}
		}
		return retBool;
	}

	public enum CollectableParams
	{
		eImageName = 0,
		eId,
		eUnlockType,
		eCount,
		eUnlockMessage,
		eShareMessage,
		eLockMessage
	}
}
