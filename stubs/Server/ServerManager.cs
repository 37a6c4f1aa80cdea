// Stand-in for the game's server: plain, answers at once from a shipped JSON data file, keeps what the game saves, fails while the network is unreachable.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum eResponseStatus
{
	Success,
	Failed
}

public class ServerResponse
{
	public eResponseStatus m_status;
	public object m_data;
}

public class ServerManager
{
	static ServerManager m_globalRef = null;
	Dictionary<string, object> m_data;
	Dictionary<string, bool> m_leaderBoard = new Dictionary<string, bool>();

	ServerManager()
	{
		string path = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
		if (string.IsNullOrEmpty(path))
		{
			path = Path.Combine(AppContext.BaseDirectory, "server_data.json");
		}
		m_data = (Dictionary<string, object>)MiniJSON.Json.Deserialize(File.ReadAllText(path));
	}

	public static ServerManager SharedInstance()
	{
		if (m_globalRef == null)
		{
			m_globalRef = new ServerManager();
		}
		return m_globalRef;
	}

	public void CheckOffers(Action<ServerResponse> callback)
	{
		if (!reachable(callback))
		{
			return;
		}
		answer(callback, (Dictionary<string, object>)copy(m_data));
	}

	public void GetContestDetails(Action<ServerResponse> callback, bool unused)
	{
		if (!reachable(callback))
		{
			return;
		}
		answer(callback, pick("contest"));
	}

	public void GetContestTotalAchieved(Action<ServerResponse> callback)
	{
		if (!reachable(callback))
		{
			return;
		}
		answer(callback, pick("total_achieved"));
	}

	public void GetContestProgress(Action<ServerResponse> callback)
	{
		if (!reachable(callback))
		{
			return;
		}
		answer(callback, pick("contest_details"));
	}

	public void SaveContestProgress(Action<ServerResponse> callback)
	{
		if (!reachable(callback))
		{
			return;
		}
		m_data["contest_details"] = copy(GameConfigManager.SharedInstance().ContestConfig);
		m_data["total_achieved"] = ContestManager.SharedInstance().getTotalAchieved();
		answer(callback, new Dictionary<string, object>());
	}

	public void isExistInContestLeaderBoardList(int contestId, Action<ServerResponse> callback, bool unused)
	{
		if (!reachable(callback))
		{
			return;
		}
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["available"] = m_leaderBoard.ContainsKey(contestId + ":" + playerId());
		answer(callback, data);
	}

	public void AddToContestLeaderBoardList(bool isWinner, int contestId, Action<ServerResponse> callback, bool unused)
	{
		if (!reachable(callback))
		{
			return;
		}
		m_leaderBoard[contestId + ":" + playerId()] = isWinner;
		answer(callback, new Dictionary<string, object>());
	}

	bool reachable(Action<ServerResponse> callback)
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			return true;
		}
		ServerResponse response = new ServerResponse();
		response.m_status = eResponseStatus.Failed;
		response.m_data = new Dictionary<string, object>();
		callback(response);
		return false;
	}

	void answer(Action<ServerResponse> callback, Dictionary<string, object> data)
	{
		ServerResponse response = new ServerResponse();
		response.m_status = eResponseStatus.Success;
		response.m_data = data;
		callback(response);
	}

	// The answer is a copy, as a real server sends its data over the wire.
	Dictionary<string, object> pick(string key)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		if (m_data.ContainsKey(key))
		{
			data[key] = copy(m_data[key]);
		}
		return data;
	}

	object copy(object value)
	{
		return MiniJSON.Json.Deserialize(MiniJSON.Json.Serialize(value));
	}

	string playerId()
	{
		if (FacebookInterface.SharedInstance().isSessionValid())
		{
			return FacebookInterface.SharedInstance().getCurrentUser().m_id;
		}
		if (GameCenter.SharedInstance().isGooglePlaySessionValid())
		{
			return GameCenter.SharedInstance().getGooglePlusId();
		}
		return "null";
	}
}
