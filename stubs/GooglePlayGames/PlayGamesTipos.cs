// Stand-in for the Play Games plug-in's score, achievement and local user types (the Social API's values).
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesScore : IScore
	{
		public string leaderboardID { get; set; }
		public long value { get; set; }
		public string userID { get; set; }
		public int rank { get; set; }

		public override string ToString()
		{
			return "Rank: " + rank + ", value: " + value + ", user: " + userID + ", leaderboard: " + leaderboardID;
		}
	}

	public class PlayGamesAchievement : IAchievement
	{
		public string id { get; set; }
		public double percentCompleted { get; set; }
		public bool completed { get { return percentCompleted >= 100; } }
		public DateTime lastReportedDate { get; set; }
	}

	public class PlayGamesAchievementDescription : IAchievementDescription
	{
		public string title { get; set; }
	}

	/// <summary>The signed-in player as the Social API sees it; every answer comes from the platform's client.</summary>
	public class PlayGamesLocalUser : ILocalUser
	{
		readonly PlayGamesPlatform plataforma;

		internal PlayGamesLocalUser(PlayGamesPlatform plataforma)
		{
			this.plataforma = plataforma;
		}

		public void Authenticate(Action<bool> callback)
		{
			plataforma.Authenticate(callback);
		}

		public bool authenticated { get { return plataforma.IsAuthenticated(); } }
		public bool underage { get { return false; } }
		public string userName { get { return plataforma.GetUserDisplayName(); } }
		public string id { get { return plataforma.GetUserId(); } }
	}
}
