/*
 * Tracks one contest for the player: its goals, progress, expiry and reward, all held as loosely
 * typed dictionaries taken from GameConfigManager's ContestConfig. One lazily created instance
 * loads the gesture, character and gem goal lists. Gameplay calls the removeFrom methods to raise
 * each goal's achieved value, and setContestComplete then writes the lists back, sets user_won and
 * saves the config to a local JSON file. checkForContest fetches the server's contest and either
 * adopts it or refreshes its remaining time, then checkForContestSync compares achieved totals and
 * uploads or downloads progress. Server results come back through two single callback slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class ContestManager : IDisposable
{
	/// <summary>
	/// Each goal list holds dictionaries with an id key (tile_id, type or gem_id), a required count
	/// and an achieved value. The lists are the same objects stored in the config's target_goals,
	/// so changing an entry also changes the config in memory.
	/// </summary>
	public List<object> m_targetGestures;
	public List<object> m_targetGems;
	public List<object> m_targetCharacters;
	public enum ContestType
	{
		eGeneric=0,
		eMovie,
		eMusicLaunch,
		eMeetSRK
	}
	
	/// <summary>
	/// The single instance returned by SharedInstance, created on its first call.
	/// </summary>
	static ContestManager	m_globalRef 			= null;
	Dictionary<string,object> m_contestDetails 		= null;
	int m_ContestId		= -1;
	/// <summary>
	/// Used both as the PlayerPrefs key and as a key inside the contest config, so the start time
	/// is stored in both places.
	/// </summary>
	string PlayerPrefKeyContestTime					= "contest_time";
	int m_ContestStartLevel					= 0;
	/// <summary>
	/// Each slot holds one callback; a later checkForContest or checkForContestSync call replaces
	/// the one stored by an earlier call.
	/// </summary>
	Action<bool> checkForContestCompleteCallback	= null;
	Action<bool> syncCallback						= null;
	
	/// <summary>
	/// Reads the contest config once, when the singleton is first created. Unlike
	/// UpdateContestDetails it does not reset the goal lists, which only matters on this first
	/// load.
	/// </summary>
	ContestManager()
	{
		Dictionary<string,object> goals = null;
		m_contestDetails = GameConfigManager.SharedInstance().ContestConfig;
		if(m_contestDetails != null)
		{
			// Both contest_id and start_level must be present, or the indexer throws and
			// construction fails.
			m_ContestId = Convert.ToInt32(m_contestDetails["contest_id"]);
			m_ContestStartLevel = Convert.ToInt32(m_contestDetails["start_level"]);
		try
		{
			// A missing target_goals key throws and is treated as no goals; a value of the wrong
			// type also gives null through the as cast.
			goals = m_contestDetails["target_goals"] as Dictionary<string, object>;
		}
		catch
		{
			goals = null;
		}
		if(goals != null)
		{
			if (goals.ContainsKey("target_gestures"))
			{
				m_targetGestures = (List<object>)(goals["target_gestures"]);
			}
			else
			{
			} 
			if (goals.ContainsKey("target_characters"))
			{
				m_targetCharacters = ((List<object>)(goals["target_characters"]));
			}
			else 
			{
			}
			if (goals.ContainsKey("target_gems"))
			{
				m_targetGems = (List<object>)(goals["target_gems"]);
			}
			else
			{
			}
		}
		}
	}
	
	public string getContestIcon(ContestType type){
		// Uses the enum's numeric value, so eMovie (1) gives "contest1_icon".
		return "contest"+Convert.ToInt32(type).ToString()+"_icon";
	}
	//save
	void saveContestProgressInServer()
	{
		bool shouldSync = false;	
        // Either session being valid is enough to upload; otherwise the sync reports false without
        // a server call.
        shouldSync = FacebookInterface.SharedInstance().isSessionValid() || GameCenter.SharedInstance().isGooglePlaySessionValid();

        if (shouldSync)
        {
			ServerManager.SharedInstance().SaveContestProgress(delegate(ServerResponse obj)
			{
				if(obj.m_status == eResponseStatus.Success)
				{
					syncCompleted(true);
					DebugUtility.Log("contest save succeed");	
				}
				else
				{
					syncCompleted(false);	
					DebugUtility.Log("contest save Failed");	
				}
			});
		}
		else
		{
			syncCompleted(false);
		}
	}

	void checkContestComplete(bool val)
	{
		if(checkForContestCompleteCallback != null)
		{
			checkForContestCompleteCallback(val);
		}
	}
	
	/// <summary>
	/// Asks the server for the current contest and reports through the callback: true once the
	/// response is handled, false on a failed status or any exception while parsing it.
	/// </summary>
	public void checkForContest(Action<bool> callback)
	{
		checkForContestCompleteCallback = callback;	
		ServerManager.SharedInstance().GetContestDetails(delegate(ServerResponse obj)
			{
				try
				{
					if(obj.m_status == eResponseStatus.Success)
					{	
						Dictionary<string,object> contests = (Dictionary<string,object>)((Dictionary<string,object>)(obj.m_data))["contest"];
						int contestId = Convert.ToInt32(contests["contest_id"]);
						// The server's contest replaces the local one when its id differs from the
						// stored id, or when the stored user_id does not belong to the current
						// player, so a foreign or stale local contest is dropped.
						if(contestId != ContestManager.SharedInstance().getUserContestId() || !ContestManager.SharedInstance().isAGenuinePlayer())
						{
							// The config is set in GameConfigManager first because
							// UpdateContestDetails reloads the id, start level and goal lists from
							// there.
							GameConfigManager.SharedInstance().ContestConfig = (Dictionary<string,object>)((Dictionary<string,object>)(obj.m_data))["contest"];
							ContestManager.SharedInstance().CONTESTCONFIG = (Dictionary<string,object>)((Dictionary<string,object>)(obj.m_data))["contest"];
							ContestManager.SharedInstance().UpdateContestDetails();
						}
						else if(contestId == ContestManager.SharedInstance().getUserContestId())
						{
							try
							{
								// For the same contest, only the expiry is refreshed, from
								// remaining_time in minutes; a missing or unparsable value leaves
								// the expiry as it was.
								int time = Convert.ToInt32(contests["remaining_time"]);
								ContestManager.SharedInstance().updateContestTime(time);	
							}
							catch{}
						}
						checkContestComplete(true);
						// Passing null means the sync started here reports to no callback and
						// clears any callback stored by an earlier sync call.
						ContestManager.SharedInstance().checkForContestSync(null);				
					}
					else
					{
						checkContestComplete(false);
					}
				}
				catch
				{
					checkContestComplete(false);
				}
			},true);
	}
	
	//get
	void getContestProgressFromServer()
	{
		bool shouldSync = false;	
                shouldSync = FacebookInterface.SharedInstance().isSessionValid() || GameCenter.SharedInstance().isGooglePlaySessionValid();
                if (shouldSync)
                {
			// The server's contest_details, when present, replaces the local config and goal lists
			// entirely. The sync still reports true when the key is absent.
			ServerManager.SharedInstance().GetContestProgress(delegate(ServerResponse obj)
			{
				if(obj.m_status == eResponseStatus.Success)
				{
					Dictionary<string,object> response = obj.m_data as Dictionary<string,object>;
					if(response.ContainsKey("contest_details"))
					{
						GameConfigManager.SharedInstance().ContestConfig = (Dictionary<string,object>)response["contest_details"];
						CONTESTCONFIG = (Dictionary<string,object>)response["contest_details"];
						UpdateContestDetails();
					}
					else
					{
					}				
					syncCompleted(true);		
				}
				else
				{
					syncCompleted(false);	
				}
			});	
		}
		else
		{
			syncCompleted(false);
		}
	}
	
	void syncCompleted(bool val)
	{
		if(syncCallback != null)
		{
			syncCallback(val);	
		}
	}
	
	/// <summary>
	/// Chooses the sync direction by comparing total achieved counts. For example, local 12 against
	/// server 15 downloads the server's progress, while local 15 against server 12 (or a tie)
	/// uploads the local progress.
	/// </summary>
	public void checkForContestSync(Action<bool> callback)
	{
		syncCallback = callback;	
		ServerManager.SharedInstance().GetContestTotalAchieved(delegate(ServerResponse obj)
				{
					if(obj.m_status == eResponseStatus.Success)
					{
						Dictionary<string,object> response = obj.m_data as Dictionary<string,object>;
						long server = 0;
						try
						{
							// Goes through decimal so that values written as numeric strings still
							// parse; a missing or unparsable total leaves server at 0, so the
							// local progress is uploaded.
							server = (long)Convert.ToDecimal(response["total_achieved"].ToString());
						}
						catch{}
						
						long currentTotal = ContestManager.SharedInstance().getTotalAchieved();	
						if(currentTotal >= server)
						{
							saveContestProgressInServer();
						}
						else
						{
							getContestProgressFromServer();
						}
					}	
					else
					{
						syncCompleted(false);	
						DebugUtility.Log("status failed");	
					}
				});
	}
	
	/// <summary>
	/// Sums achieved across all three goal lists regardless of each goal's count. Entries without
	/// an achieved value count as 0, but a missing count, tile_id or gem_id key still throws.
	/// </summary>
	public long getTotalAchieved()
	{
		long total = 0;
		if(ContestManager.SharedInstance().m_targetGestures != null)
		{
			for(int i = 0; i < ContestManager.SharedInstance().m_targetGestures.Count; i++)
			{
				Dictionary<string,object> gesture = (Dictionary<string,object>)ContestManager.SharedInstance().m_targetGestures[i];
				int id = Convert.ToInt32(gesture["tile_id"]);	
				long count = Convert.ToInt64(gesture["count"]);
				long achieved = 0;
				try
				{
					achieved = Convert.ToInt64(gesture["achieved"]);
				}
				catch{}
				total += achieved;
			}
		}	
		
		if(ContestManager.SharedInstance().m_targetCharacters != null)
		{
			for(int i = 0; i < ContestManager.SharedInstance().m_targetCharacters.Count; i++)
			{
				Dictionary<string,object> characters = (Dictionary<string,object>)ContestManager.SharedInstance().m_targetCharacters[i];
				string type = characters["type"].ToString();	
				long count = Convert.ToInt64(characters["count"]);
				long achieved = 0;
				try
				{
					achieved = Convert.ToInt64(characters["achieved"]);
				}
				catch{}
				total += achieved;
			}
		}	
		
		if(ContestManager.SharedInstance().m_targetGems != null)
		{
			for(int i = 0; i < ContestManager.SharedInstance().m_targetGems.Count; i++)
			{
				Dictionary<string,object> gems = (Dictionary<string,object>)ContestManager.SharedInstance().m_targetGems[i];
				int id = Convert.ToInt32(gems["gem_id"]);	
				long count = Convert.ToInt64(gems["count"]);
				long achieved = 0;
				try
				{
					achieved = Convert.ToInt64(gems["achieved"]);
				}
				catch{}
				total += achieved;
			}
		}
		return total;
	}
	
	public int getUserContestId()
	{
		return m_ContestId;	
	}
	
	public int getContesttartLevel()
	{
		return m_ContestStartLevel;	
	}
	
	/// <summary>
	/// Setting this swaps the whole config dictionary without reloading the goal lists; call
	/// UpdateContestDetails afterwards to keep the two in step.
	/// </summary>
	public Dictionary<string,object> CONTESTCONFIG
	{
		set
		{
			m_contestDetails = value;	
		}
		get
		{
			return m_contestDetails;
		}
	}
	
	/// <summary>
	/// The contest config's contest_time, when present, takes precedence over the PlayerPrefs
	/// value. If neither holds a time, the ticks are 0 (the year 1), so the result is the whole
	/// span from then until now.
	/// </summary>
	public double totalTimeSpendOnContestInMinutes()
	{
		DateTime currentTime	= System.DateTime.Now;
		long pastTimeticks 		= Convert.ToInt64(PlayerPrefs.GetString(PlayerPrefKeyContestTime,"0"));
		if(m_contestDetails.ContainsKey(PlayerPrefKeyContestTime))
		{
			pastTimeticks = Convert.ToInt64(m_contestDetails[PlayerPrefKeyContestTime].ToString());
		}
		DateTime pastTime		= new DateTime(pastTimeticks);
		TimeSpan startTime 		= currentTime.Subtract(pastTime);
		return startTime.TotalMinutes;
	}
	
	/// <summary>
	/// Needs a loaded contest config; the same tick string is written to PlayerPrefs and to the
	/// config.
	/// </summary>
	public void setContestStartTime()
	{
		DateTime currentTime	= System.DateTime.Now;
		PlayerPrefs.SetString(PlayerPrefKeyContestTime,currentTime.Ticks.ToString());
		if(m_contestDetails.ContainsKey(PlayerPrefKeyContestTime))
		{
			m_contestDetails[PlayerPrefKeyContestTime] = currentTime.Ticks.ToString();
		}
		else
		{
			m_contestDetails.Add(PlayerPrefKeyContestTime,currentTime.Ticks.ToString());		
		}
	}
	
	public void saveContestProgress()
	{
		// Saves GameConfigManager's ContestConfig rather than m_contestDetails. The two refer to
		// the same dictionary after setContestComplete or UpdateContestDetails.
		GameUtilities.SharedInstance().SaveToFile("local_data.json",GameUtilities.SharedInstance().GetUTF8EncodedBytes(MiniJSON.Json.Serialize(GameConfigManager.SharedInstance().ContestConfig)));
	}
	
	/// <summary>
	/// True when the stored user_id equals the current FacebookInterface user id or the Google Play
	/// id. Without a Google Play session, gid stays the literal "null", so a user_id stored as
	/// "null" by addAsParticipant also matches.
	/// </summary>
	public bool isAGenuinePlayer()
	{
		bool status 	= false;
		string uid 		= "doomed";
		try
		{
			uid = m_contestDetails["user_id"].ToString();
		}
		catch{}
		string fid = FacebookInterface.SharedInstance().getCurrentUser().m_id ;
        string gid = "null";

        if (GameCenter.SharedInstance().isGooglePlaySessionValid())
        {
            gid = GameCenter.SharedInstance().getGooglePlusId();
        }
        else
        {
			
		}
		
		if(uid == fid || uid == gid)
		{
			status = true;	
		}
		return status;
	}
	
	public ContestType getContestType()
	{
		ContestType type = ContestType.eGeneric;
		try
		{
			// A missing or unparsable value falls back to eGeneric, but any integer parses; 7, for
			// example, becomes an unnamed ContestType value.
			type = (ContestType)Convert.ToInt32(m_contestDetails["contest_type"]);
		}
		catch{}
		return type;
	}
	
	public Color changeUnitColor(int pid)
	{
		Color _color = Color.red;
		// 0 is cyan, 1 red, 2 green, 3 yellow; any other pid also gives red.
		switch (pid) {
		case 1:
			_color = Color.red;
			break;
		case 2:
			_color = Color.green;
			break;
		case 3:
			_color = Color.yellow;
			break;
		case 0:
			_color = Color.cyan;
			break;
		default:
			_color = Color.red;
			break;
		}
		return _color;
	}
	
	/// <summary>
	/// Marks the player as a participant and records whose contest this is. Both values are written
	/// only if absent, so the first recorded user_id is kept on later calls.
	/// </summary>
	public void addAsParticipant()
	{
		if(!m_contestDetails.ContainsKey("participant"))
		{
			m_contestDetails["participant"] = true;
			GameConfigManager.SharedInstance().ContestConfig = m_contestDetails;
		}
		if(!m_contestDetails.ContainsKey("user_id"))
		{
			if(FacebookInterface.SharedInstance().isSessionValid())
			{
				m_contestDetails["user_id"] = FacebookInterface.SharedInstance().getCurrentUser().m_id ;
			}
			else
			{
                string gid = "null";
                if (GameCenter.SharedInstance().isGooglePlaySessionValid())
                {
                    gid = GameCenter.SharedInstance().getGooglePlusId();
                }
                else
                {

                }
                m_contestDetails["user_id"] = gid;
			}
		}
		GameConfigManager.SharedInstance().ContestConfig = m_contestDetails;
	}
	/// <summary>
	/// Adds the absolute value of count to every gesture goal whose tile_id equals id, capped at
	/// that goal's count. For example, achieved 8 with count 10 and a call with -5 gives 13, capped
	/// to 10. Non-participants change nothing, and completion is rechecked even when no tile
	/// matched.
	/// </summary>
	public void removeFromTargetGesture(int id,int count)
	{
		if(isParticipant())
		{
			if(m_targetGestures != null)
			{
				for(int i = m_targetGestures.Count - 1 ; i >= 0 ; i--)
				{
					Dictionary<string,object> gesture = (Dictionary<string,object>)m_targetGestures[i];
					if(gesture.ContainsKey("tile_id"))
					{
						int tile_id = Convert.ToInt32(gesture["tile_id"]);
						if(tile_id == id)
						{
							// Every matching entry must already hold achieved; a missing key
							// throws here, unlike in getTotalAchieved.
							long achieved 		= Convert.ToInt64(gesture["achieved"]);
							long total_count 	= Convert.ToInt64(gesture["count"]);
							
							achieved	+= System.Math.Abs(count);
							if(achieved > total_count)
							{
								achieved = total_count;
							}
							
							((Dictionary<string,object>)m_targetGestures[i])["achieved"] = achieved;
						}
					}
					else
					{
					}
				}
				setContestComplete();
			}
		}
	}
	
	/// <summary>
	/// Sets user_won to true only when every goal with its id key has achieved at least its count;
	/// entries without that key are skipped. It then stores the lists back into the config and
	/// saves it to disk.
	/// </summary>
	void setContestComplete()
	{
		bool status = true;
		if(m_targetGestures != null)
		{
			for(int i = m_targetGestures.Count - 1 ; i >= 0 ; i--)
			{
				Dictionary<string,object> gesture = (Dictionary<string,object>)m_targetGestures[i];
				if(gesture.ContainsKey("tile_id"))
				{
					long achieved 		= Convert.ToInt64(gesture["achieved"]);
					long total_count 	= Convert.ToInt64(gesture["count"]);
					if(achieved < total_count)
					{
						status = false;	
						break;
					}
				}
			}
		}
		if(status)
		{
			if(m_targetCharacters != null)
			{
				for(int i = m_targetCharacters.Count - 1 ; i >= 0 ; i--)
				{
					Dictionary<string,object> character = (Dictionary<string,object>)m_targetCharacters[i];
					if(character.ContainsKey("type"))
					{
						long achieved 		= Convert.ToInt64(character["achieved"]);
						long total_count 	= Convert.ToInt64(character["count"]);
						if(achieved < total_count)
						{
							status = false;	
							break;
						}
					}
				}
			}
		}
		
		if(status)
		{
			if(m_targetGems != null)
			{
				for(int i = m_targetGems.Count - 1 ; i >= 0 ; i--)
				{
					Dictionary<string,object> gem = (Dictionary<string,object>)m_targetGems[i];
					if(gem.ContainsKey("gem_id"))
					{
						long achieved 		= Convert.ToInt64(gem["achieved"]);
						long total_count 	= Convert.ToInt64(gem["count"]);
						if(achieved < total_count)
						{
							status = false;	
							break;
						}
					}
				}
			}
		}

		Dictionary<string,object> dict = GameConfigManager.SharedInstance().ContestConfig;
		dict["user_won"] = status;
		// The config must already contain a target_goals dictionary; a null list is written back
		// as a null entry.
		Dictionary<string,object> goals = dict["target_goals"] as Dictionary<string,object> ;	
		goals["target_gestures"] =  m_targetGestures;
		goals["target_characters"] = m_targetCharacters;
		goals["target_gems"]	= m_targetGems;
		dict["target_goals"] = goals;
		GameConfigManager.SharedInstance().ContestConfig = dict;
		m_contestDetails = GameConfigManager.SharedInstance().ContestConfig;
		saveContestProgress();
	}
	
	/// <summary>
	/// Works like removeFromTargetGesture but matches on the character type string.
	/// </summary>
	public void removeFromTargetCharactersType(string type,int count)
	{
		if(isParticipant())
		{
			if(m_targetCharacters != null)
			{
				for(int i = m_targetCharacters.Count - 1 ; i >= 0 ; i--)
				{
					Dictionary<string,object> character = (Dictionary<string,object>)m_targetCharacters[i];
					if(character.ContainsKey("type"))
					{
						string target_type = character["type"].ToString() ;	
						if(type == target_type)
						{
							long achieved 		= Convert.ToInt64(character["achieved"]);
							long total_count 	= Convert.ToInt64(character["count"]);
							
							achieved	+= System.Math.Abs(count);
							if(achieved > total_count)
							{
								achieved = total_count;
							}
							
							((Dictionary<string,object>)m_targetCharacters[i])["achieved"] = achieved;
						}
					}
					else
					{
					}
				}
				setContestComplete();
			}
		}		
	}
	
	/// <summary>
	/// Needs target_goals in GameConfigManager's config; an isExpired flag, read from
	/// m_contestDetails, then overrides the result.
	/// </summary>
	public bool isContestExist()
	{
		bool status = false;
		Dictionary<string,object> dict = GameConfigManager.SharedInstance().ContestConfig;
		
		if(dict == null)
		{
			status = false;
		}
		else if(dict.ContainsKey("target_goals"))
		{
			status = true;
			if(m_contestDetails.ContainsKey("isExpired"))
			{
				status = !(bool)m_contestDetails["isExpired"];
			}
		}	
		return status;
	}
	
	/// <summary>
	/// A goal matches when its stored gem_id plus 71 equals id. A goal stored with gem_id 4 matches
	/// id 75, the same shift that setTargetGem applies.
	/// </summary>
	public void removeFromTargetGems(int id,int count)
	{
		if(isParticipant())
		{
			if(m_targetGems != null)
			{
				for(int i = m_targetGems.Count - 1 ; i >= 0 ; i--)
				{
					Dictionary<string,object> gem = (Dictionary<string,object>)m_targetGems[i];
					if(gem.ContainsKey("gem_id"))
					{
						int gem_id = Convert.ToInt32(gem["gem_id"]);
						if((gem_id + 71) == id)
						{
							long achieved 		= Convert.ToInt64(gem["achieved"]);
							long total_count 	= Convert.ToInt64(gem["count"]);
							
							achieved	+= System.Math.Abs(count);
							if(achieved > total_count)
							{
								achieved = total_count;
							}
							
							((Dictionary<string,object>)m_targetGems[i])["achieved"] = achieved;
						}
					}
					else
					{
					}
				}
				setContestComplete();
			}
		}
	}
	
	/// <summary>
	/// The callback receives the server's available flag, or false on a failed status.
	/// </summary>
	public void isAlreadyAddedToContestLeaderboardList(Action<bool> callback)
	{
			ServerManager.SharedInstance().isExistInContestLeaderBoardList(m_ContestId,delegate(ServerResponse obj)
			{	Debug.Log("HELLOe "+obj.m_data);
				foreach(KeyValuePair<string,object> path in (Dictionary<string,object>)obj.m_data)
				{
					Debug.Log("faefe "+ path.Key);
				}
				if(obj.m_status == eResponseStatus.Success)
				{
					Debug.Log("SUCCESSFULLY ADDED TO CONTEST DOUBLE CHECKED ");
					Dictionary<string,object> response = obj.m_data as Dictionary<string,object>;
					callback((bool)response["available"]);
				}
				else
				{
					callback(false);
				}
			}
		,true);
	}
	
	/// <summary>
	/// The outcome only reaches the log; failures are not reported to any caller.
	/// </summary>
	public void AddInWinnersList()
	{	
			ServerManager.SharedInstance().AddToContestLeaderBoardList(true,m_ContestId,delegate(ServerResponse obj)
			{
				if(obj.m_status == eResponseStatus.Success)
				{
					Debug.Log("SUCCESSFULLY ADDED TO CONTEST ");
				}
			},true);
	}
	
	/// <summary>
	/// Defaults to 3 when the config has no usable contest_level_interval.
	/// </summary>
	public int getLevelInterval()
	{
		int interval = 3;	
		try
		{
			interval = Convert.ToInt32(m_contestDetails["contest_level_interval"]);
		}
		catch{}
		return interval;
	}
	
    /// <summary>
    /// Reloads the id, start level and goal lists from GameConfigManager's current ContestConfig.
    /// It must follow any change of that config so the lists point at the new goal dictionaries.
    /// </summary>
    public void UpdateContestDetails()
	{
		Dictionary<string,object> goals = null;
		m_contestDetails = GameConfigManager.SharedInstance().ContestConfig;
		if(m_contestDetails != null)
		{
			m_ContestId = Convert.ToInt32(m_contestDetails["contest_id"]);
			m_ContestStartLevel = Convert.ToInt32(m_contestDetails["start_level"]);
		}	
		// The previous contest's goals go; a goal type the new config lacks stays null.
		m_targetGestures = null;
		m_targetCharacters = null;
		m_targetGems = null;
		try
		{
			goals = m_contestDetails["target_goals"] as Dictionary<string, object>;
		}
		catch
		{
			goals = null;
		}
		if(goals != null)
		{
			if (goals.ContainsKey("target_gestures"))
			{
				m_targetGestures = (List<object>)(goals["target_gestures"]);
			}
			else
			{
			} 
			if (goals.ContainsKey("target_characters"))
			{
				m_targetCharacters = ((List<object>)(goals["target_characters"]));
			}
			else 
			{
			}
			if (goals.ContainsKey("target_gems"))
			{
				m_targetGems = (List<object>)(goals["target_gems"]);
			}
			else
			{
			}
		}	
	}
	
	/// <summary>
	/// Copies each character dictionary, so later edits to achieved do not touch the dictionaries
	/// in inList.
	/// </summary>
	void setTargetCharacters(List<object> inList)
	{		
		m_targetCharacters = new List<object>();
		foreach(object character in inList)
		{
			Dictionary<string,object>c = new Dictionary<string, object>((Dictionary<string, object>)character);
			m_targetCharacters.Add(c);
		}
	}
	
	/// <summary>
	/// Shifts each entry's key value by offset in place and returns a new list of the same
	/// dictionaries. For example, gem_id 4 with offset 71 becomes 75.
	/// </summary>
	List<object> getUpdatedIds(List<object> list,int offset,string key)
	{
		List<object> newList = new List<object>();
		for(int i = 0 ; i < list.Count ;i++)
		{
			Dictionary<string,object> c = (Dictionary<string,object>)list[i];
			c[key] = offset + Convert.ToInt32(c[key]);
			newList.Add(c);
		}
		return newList;
	}
	
	
	void setTargetGem(List<object> inList)
	{		
		m_targetGems = new List<object>();
		foreach(object gem in inList)
		{
			Dictionary<string,object>c = new Dictionary<string, object>((Dictionary<string, object>)gem);
			m_targetGems.Add(c);
		}
		// Runs on the copies made above, so the caller's dictionaries keep their original gem_id.
		m_targetGems = getUpdatedIds(m_targetGems,71,"gem_id");
	}
	/// <summary>
	/// These getters read GameConfigManager's ContestConfig directly and fall back to an empty or
	/// default value when the key is missing or the config is null.
	/// </summary>
	public string getContestTitle(){
		try{
			return GameConfigManager.SharedInstance().ContestConfig["contest_title"].ToString();                        	
		}catch{
			return string.Empty;
		}		
	}
	
	public ProductType getContestRewardType(){
		try{
			return (ProductType)Convert.ToInt32(GameConfigManager.SharedInstance().ContestConfig["product_type"]);                        	
		}catch{
			return ProductType.eCoin;
		}
	}
	
	public int getContestRewardCount(){
		try{
			return Convert.ToInt32(GameConfigManager.SharedInstance().ContestConfig["count"]);                        	
		}catch{
			return 0;	
		}
	}
	
	public string getContestRewardText()
	{
		try{
			return GameConfigManager.SharedInstance().ContestConfig["reward_desc"].ToString();                        	
		}catch{
			return string.Empty;
		}
	}
	
	public string getContestCompleteDescription(){
		try{
			return GameConfigManager.SharedInstance().ContestConfig["contest_desc_complete"].ToString();                        	
		}catch{
			return string.Empty;
		}
	}
	
	public string getContestDescription(){
		try{
			return GameConfigManager.SharedInstance().ContestConfig["contest_desc"].ToString();                        	
		}catch{
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Counts goal entries across all three lists, finished ones included. For example, 2 gems, 1
	/// character and 3 gestures give 6.
	/// </summary>
	public int getRemaingGoalTypes(){
		int count = 0;
		if(m_targetGems != null)
		{
			count += m_targetGems.Count;
		}
		if(m_targetCharacters != null)
		{
			count += m_targetCharacters.Count;
		}
		if(m_targetGestures != null)
		{
			count += m_targetGestures.Count;
		}
		return count;
	}
	
	/// <summary>
	/// The constructor reads ContestConfig at the moment of this first call, so the config should
	/// be loaded before anything touches the manager.
	/// </summary>
	public static ContestManager SharedInstance()
	{
		if (m_globalRef == null)
		{
			DebugUtility.Log("CONTEST MANAGER CREATED");
			m_globalRef = new ContestManager();
		}
		return m_globalRef;
	}
	
	/// <summary>
	/// Only the presence of the participant key counts; its value is not read.
	/// </summary>
	public bool isParticipant()
	{
		bool status = false;
		Dictionary<string,object> dict = GameConfigManager.SharedInstance().ContestConfig;
		if(dict == null)
		{
			status = false;
		}
		else if(dict.ContainsKey("participant"))
		{
			status = true;
		}		
		return status;
	}
	
	/// <summary>
	/// Sets isExpired once expires_on lies in the past. After that it no longer checks, until
	/// updateContestTime(int) clears the flag.
	/// </summary>
	public void updateContestTime()
	{
		DateTime expireTime = System.DateTime.Now;
		if(m_contestDetails != null)
		{
			if(!m_contestDetails.ContainsKey("isExpired") || !(bool)m_contestDetails["isExpired"])
			{
				if(m_contestDetails.ContainsKey("expires_on"))
				{
					long ticks = (long)Convert.ToDecimal(m_contestDetails["expires_on"]);	
					expireTime = new DateTime(ticks);
					DateTime currentTime = System.DateTime.Now;	
					if(expireTime.Subtract(currentTime).TotalSeconds < 0)
					{
						m_contestDetails["isExpired"] = true;		
					}
				}
			}			
		}	
	}
	
	/// <summary>
	/// Sets expires_on to now plus min minutes, in ticks, and clears isExpired. For example, 90
	/// gives a time 1.5 hours ahead. Needs a loaded config.
	/// </summary>
	public void updateContestTime(int min)
	{
		DateTime currentTime = System.DateTime.Now;
		TimeSpan timeTobeAdded = new TimeSpan(0,min,0);	
		currentTime = System.DateTime.Now.Add(timeTobeAdded);
		if(!m_contestDetails.ContainsKey("expires_on"))
		{
			m_contestDetails.Add("expires_on",currentTime.Ticks);
		}
		else
		{
			m_contestDetails["expires_on"] = currentTime.Ticks;
		}
		
		if(!m_contestDetails.ContainsKey("isExpired"))
		{
			m_contestDetails.Add("isExpired",false);
		}
		else
		{
			m_contestDetails["isExpired"] = false;
		}
	}
	
	/// <summary>
	/// Uses the stored expires_on when it parses. Otherwise it derives and caches the expiry from
	/// remaining_time; if that key is also missing, the exception from the catch block reaches the
	/// caller.
	/// </summary>
	public DateTime getExpireTimeForContest()
	{
		DateTime expireTime = System.DateTime.Now;
		try
		{
			long ticks = (long)Convert.ToDecimal(m_contestDetails["expires_on"]);	
			expireTime = new DateTime(ticks);
		}
		catch
		{
			int min = Convert.ToInt32(m_contestDetails["remaining_time"]);
			TimeSpan timeTobeAdded = new TimeSpan(0,min,0);	
			expireTime = System.DateTime.Now.Add(timeTobeAdded);
			if(!m_contestDetails.ContainsKey("expires_on"))
			{
				m_contestDetails.Add("expires_on",expireTime.Ticks);
			}
		}
		
		return expireTime;
	}
	
	/// <summary>
	/// Complete only when the player has at least start_level entries in LevelProgress and no goal
	/// has anything left.
	/// </summary>
	public bool isContestCompletedByUser()
	{
		bool status = false;
		if(GameConfigManager.SharedInstance().LevelProgress.Count >= getContesttartLevel())
		{
			long count = getRemainingGoalCount();
			if(count <= 0)
			{
				status = true;
			}
		}
		return status;
	}
	
	/// <summary>
	/// Only sets the flag in memory; it is written to disk later, when saveContestProgress runs
	/// with this same dictionary.
	/// </summary>
	public void setRewardClaimed()
	{
		if(m_contestDetails != null)
		{
			if(!m_contestDetails.ContainsKey("claimed"))
			{
				m_contestDetails.Add("claimed",true);
			}
		}
	}
	
	public bool isRewardClaimed()
	{
		bool status = false;
		if(m_contestDetails != null)
		{
			if(m_contestDetails.ContainsKey("claimed"))
			{
				status = true;	
			}
		}	
		return status;
	}
	
	/// <summary>
	/// Sums count minus achieved over every goal. Because the removeFrom methods cap achieved at
	/// count, each term stays at 0 or above for entries updated there. Every entry must hold both
	/// keys or this throws.
	/// </summary>
	long getRemainingGoalCount()
	{
		long remaining = 0;
		if(m_targetGestures != null)
		{
			for(int i = 0; i < m_targetGestures.Count; i++)
			{
				Dictionary<string,object> gestures = (Dictionary<string,object>)m_targetGestures[i];
				long total		= Convert.ToInt64(gestures["count"]);
				long target		= Convert.ToInt64(gestures["achieved"]);
				remaining		+= (total - target);
			}
		}	
		if(m_targetCharacters != null)
		{
			for(int i = 0; i < m_targetCharacters.Count; i++)
			{
				Dictionary<string,object> characters = (Dictionary<string,object>)m_targetCharacters[i];
				long total		= Convert.ToInt64(characters["count"]);
				long target		= Convert.ToInt64(characters["achieved"]);
				remaining		+= (total - target);
			}
		}	
		if(m_targetGems != null)
		{
			for(int i = 0; i < m_targetGems.Count; i++)
			{
				Dictionary<string,object> gems = (Dictionary<string,object>)m_targetGems[i];
				long total		= Convert.ToInt64(gems["count"]);
				long target		= Convert.ToInt64(gems["achieved"]);
				remaining		+= (total - target);
			}
		}
		return remaining;
	}

	public void Dispose()
	{
		
	}
}
