// Stand-in for the Play Games plug-in's client interface: what PlayGamesPlatform asks of the platform's client.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public interface IPlayGamesClient
	{
		void Authenticate(Action<bool> callback);
		bool IsAuthenticated();
		void SignOut();
		string GetUserId();
		string GetUserDisplayName();
		void SubmitScore(string leaderboardId, long score, Action<bool> callback);
		void LoadScores(string leaderboardId, Action<IScore[]> callback);
		void ReportProgress(string achievementId, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
		void ShowLeaderboardUI(string leaderboardId);
	}
}
