// Stand-in for the Play Games plug-in's DummyClient (the editor's client): never signs in, every call fails.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// Acts as a client that never signs in: each action logs a notice and at once gives its
	/// callback false or an empty array, and the user queries return fixed text.
	/// </summary>
	public class DummyClient : IPlayGamesClient
	{
		static void Aviso(string metodo)
		{
			Debug.Log("Play Games DummyClient." + metodo + ": dummy client, nothing done");
		}

		public void Authenticate(Action<bool> callback)
		{
			Aviso("Authenticate");
			if (callback != null)
				callback(false);
		}

		public bool IsAuthenticated()
		{
			return false;
		}

		public void SignOut()
		{
			Aviso("SignOut");
		}

		public string GetUserId()
		{
			return "DummyID";
		}

		public string GetUserDisplayName()
		{
			return "Player";
		}

		public void SubmitScore(string leaderboardId, long score, Action<bool> callback)
		{
			Aviso("SubmitScore");
			if (callback != null)
				callback(false);
		}

		public void LoadScores(string leaderboardId, Action<IScore[]> callback)
		{
			Aviso("LoadScores");
			if (callback != null)
				callback(new IScore[0]);
		}

		public void ReportProgress(string achievementId, double progress, Action<bool> callback)
		{
			Aviso("ReportProgress");
			if (callback != null)
				callback(false);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			Aviso("LoadAchievements");
			if (callback != null)
				callback(new IAchievement[0]);
		}

		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			Aviso("LoadAchievementDescriptions");
			if (callback != null)
				callback(new IAchievementDescription[0]);
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			Aviso("ShowLeaderboardUI");
		}
	}
}
