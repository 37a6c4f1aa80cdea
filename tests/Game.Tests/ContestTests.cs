/*
 * Tests ContestManager against a contest read from local_data.json and fake server data. Local
 * writes the contest after a restart, and Server sets what the server returns. The tests cover
 * progress counting for signed-in participants, replacing or retiming the contest and trading
 * totals with the server, expiry, the genuine-player check and the reward flag, and adding to the
 * winners list once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class ContestTests : GameTest
{
	/// <summary>
	/// Builds contest JSON with start level 2 and three goals: tile 1 needs 5, with achieved as
	/// given; character "a" needs 3; gem 2 needs 4. Extra fields go in before target_goals and must
	/// end with a comma.
	/// </summary>
	static string Contest(int id, int achieved, string extra = "")
	{
		return "{\"contest_id\":" + id + ",\"start_level\":2," + extra + "\"target_goals\":{\"target_gestures\":[{\"tile_id\":1,\"count\":5,\"achieved\":" + achieved + "}],\"target_characters\":[{\"type\":\"a\",\"count\":3,\"achieved\":0}],\"target_gems\":[{\"gem_id\":2,\"count\":4,\"achieved\":0}]}}";
	}

	void Local(string contest)
	{
		Restart();
		Directory.CreateDirectory(m_dataPath);
		File.WriteAllText(Path.Combine(m_dataPath, "local_data.json"), contest);
	}

	/// <summary>
	/// The server answers with the contest, a total and, when given, contest details; details are
	/// null otherwise.
	/// </summary>
	void Server(string contest, int total, string details = "null")
	{
		WriteServerData("{\"contest\":" + contest + ",\"total_achieved\":" + total + ",\"contest_details\":" + details + "}");
	}

	string Saved()
	{
		return File.ReadAllText(Path.Combine(m_dataPath, "local_data.json"));
	}

	/// <summary>
	/// True when the time lies within one minute of now plus the given minutes.
	/// </summary>
	static bool Near(DateTime time, int minutes)
	{
		return Math.Abs((time - DateTime.Now).TotalMinutes - minutes) < 1;
	}

	[Fact]
	public void ProgressCountsForParticipantsUpToEachGoalAndCompletes()
	{
		Local(Contest(7, 1));
		ContestManager cm = ContestManager.SharedInstance();
		string before = Saved();
		// Before the player joins, removals change neither the total nor the saved file.
		cm.removeFromTargetGesture(1, 3);
		cm.removeFromTargetGems(73, 3);
		Assert.Equal(1, cm.getTotalAchieved());
		Assert.Equal(before, Saved());

		FacebookInterface.SharedInstance().SignIn("fb7");
		cm.addAsParticipant();
		// A negative gesture amount and an unknown gem id 73 are included to pin how such input
		// counts toward the total of 11.
		cm.removeFromTargetGesture(1, -10);
		cm.removeFromTargetGems(2, 3);
		cm.removeFromTargetGems(73, 9);
		cm.removeFromTargetCharactersType("a", 2);
		Assert.Equal(11, cm.getTotalAchieved());
		Assert.Equal(3, cm.getRemaingGoalTypes());
		Assert.Contains("\"user_won\":false", Saved());
		Assert.False(cm.isContestCompletedByUser());

		// Reaching the last character goal saves user_won as true, with the gesture at 5 of 5 and
		// the gems at 4 of 4.
		cm.removeFromTargetCharactersType("a", 1);
		Dictionary<string, object> saved = (Dictionary<string, object>)MiniJSON.Json.Deserialize(Saved());
		Assert.Equal(true, saved["user_won"]);
		Assert.Contains("{\"tile_id\":1,\"count\":5,\"achieved\":5}", Saved());
		Assert.Contains("{\"gem_id\":2,\"count\":4,\"achieved\":4}", Saved());
		Assert.Equal(12, cm.getTotalAchieved());
		// Winning alone is not completion: it is reported only once level progress holds levels 1
		// and 2, matching start level 2.
		Assert.False(cm.isContestCompletedByUser());
		GameConfigManager.SharedInstance().LevelProgress = new List<object> { 1L, 2L };
		Assert.True(cm.isContestCompletedByUser());
		Restart();
		Assert.Equal(12, ContestManager.SharedInstance().getTotalAchieved());
	}

	[Fact]
	public void ServerSyncReplacesOrRetimesTheContestAndTradesTotalsWhileSignedIn()
	{
		bool? result = null;
		Local(Contest(7, 1, "\"participant\":true,\"user_id\":\"fb7\","));
		// A server contest with a different id replaces the local one, starting again from a total
		// of 0.
		Server(Contest(9, 0, "\"remaining_time\":60,"), 0);
		ContestManager.SharedInstance().checkForContest(b => result = b);
		Assert.True(result);
		Assert.Equal(9, ContestManager.SharedInstance().getUserContestId());
		Assert.Equal(0, ContestManager.SharedInstance().getTotalAchieved());
		Assert.Equal(3, ContestManager.SharedInstance().getRemaingGoalTypes());
		// After the restart, a server contest with no target goals leaves no goal types.
		Server("{\"contest_id\":8,\"start_level\":2}", 0);
		Restart();
		ContestManager.SharedInstance().checkForContest(b => result = b);
		Assert.Equal(0, ContestManager.SharedInstance().getRemaingGoalTypes());

		Local(Contest(7, 2, "\"participant\":true,\"user_id\":\"fb7\","));
		Server(Contest(7, 0, "\"remaining_time\":60,"), 1);
		FacebookInterface.SharedInstance().SignIn("fb7");
		// Both sides hold contest 7 and the player is signed in, so sync pushes the local total of
		// 2 to the server, which then reports 2.
		ContestManager.SharedInstance().checkForContestSync(b => result = b);
		Assert.True(result);
		object total = null;
		ServerManager.SharedInstance().GetContestTotalAchieved(r => total = ((Dictionary<string, object>)r.m_data)["total_achieved"]);
		Assert.Equal(2L, total);
		result = null;
		ContestManager.SharedInstance().checkForContest(b => result = b);
		Assert.True(result);
		Assert.Equal(2, ContestManager.SharedInstance().getTotalAchieved());
		// The server's remaining_time of 60 sets the expiry about an hour ahead.
		Assert.True(Near(ContestManager.SharedInstance().getExpireTimeForContest(), 60));
		Application.internetReachability = NetworkReachability.NotReachable;
		ContestManager.SharedInstance().checkForContest(b => result = b);
		Assert.False(result);

		Local(Contest(7, 1, "\"participant\":true,"));
		// Signed in through Google Play, the server's contest details bring a total of 4 into the
		// local contest.
		Server(Contest(7, 0), 4, Contest(7, 4, "\"participant\":true,"));
		GameCenter.SharedInstance().LoginGooglePlay();
		ContestManager.SharedInstance().checkForContestSync(b => result = b);
		Assert.True(result);
		Assert.Equal(4, ContestManager.SharedInstance().getTotalAchieved());
		Restart();
		// After the restart no login is repeated, and sync reports false.
		ContestManager.SharedInstance().checkForContestSync(b => result = b);
		Assert.False(result);
	}

	[Fact]
	public void ContestExpiresAndKeepsTimePlayerAndReward()
	{
		// A contest whose expiry has already passed still exists until updateContestTime is
		// called.
		Local(Contest(7, 1, "\"expires_on\":" + DateTime.Now.AddMinutes(-1).Ticks + ","));
		ContestManager cm = ContestManager.SharedInstance();
		Assert.True(cm.isContestExist());
		cm.updateContestTime();
		Assert.False(cm.isContestExist());

		Local(Contest(7, 1, "\"remaining_time\":45,"));
		cm = ContestManager.SharedInstance();
		Assert.True(Near(cm.getExpireTimeForContest(), 45));
		cm.updateContestTime();
		Assert.True(cm.isContestExist());
		// Passing minutes retimes the expiry. Zero, followed by a short sleep, makes the next
		// check remove the contest.
		cm.updateContestTime(30);
		Assert.True(Near(cm.getExpireTimeForContest(), 30));
		cm.updateContestTime(0);
		Thread.Sleep(5);
		cm.updateContestTime();
		Assert.False(cm.isContestExist());

		cm.setContestStartTime();
		Assert.InRange(cm.totalTimeSpendOnContestInMinutes(), 0, 0.5);
		// A player counts as genuine only while signed in as the participant's stored user id;
		// switching to fb2 breaks it.
		Assert.False(cm.isAGenuinePlayer());
		FacebookInterface.SharedInstance().SignIn("fb1");
		cm.addAsParticipant();
		Assert.True(cm.isParticipant());
		Assert.Equal("fb1", GameConfigManager.SharedInstance().ContestConfig["user_id"]);
		Assert.True(cm.isAGenuinePlayer());
		FacebookInterface.SharedInstance().SignIn("fb2");
		Assert.False(cm.isAGenuinePlayer());
		Assert.False(cm.isRewardClaimed());
		cm.setRewardClaimed();
		Assert.True(cm.isRewardClaimed());
	}

	[Fact]
	public void LeaderboardAddsThePlayerOnce()
	{
		bool? added = null;
		Local(Contest(7, 5));
		FacebookInterface.SharedInstance().SignIn("fb7");
		ContestManager cm = ContestManager.SharedInstance();
		// Before AddInWinnersList the player is not on the list, and afterwards the same check
		// finds them.
		cm.isAlreadyAddedToContestLeaderboardList(b => added = b);
		Assert.False(added);
		cm.AddInWinnersList();
		cm.isAlreadyAddedToContestLeaderboardList(b => added = b);
		Assert.True(added);
	}
}
