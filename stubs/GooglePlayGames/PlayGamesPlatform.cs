// Stand-in for the Play Games plug-in's PlayGamesPlatform: the Social API platform, passing every call to its client.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instancia;

		public static bool DebugLogEnabled;

		readonly IPlayGamesClient cliente;
		readonly PlayGamesLocalUser usuario;

		public PlayGamesPlatform(IPlayGamesClient cliente)
		{
			this.cliente = cliente;
			usuario = new PlayGamesLocalUser(this);
		}

		/// <summary>The one platform of the run, built on first use with the client the factory picks.</summary>
		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instancia == null)
				{
					instancia = new PlayGamesPlatform(PlayGamesClientFactory.GetPlatformPlayGamesClient());
					Log("platform created with " + instancia.cliente.GetType().Name);
				}
				return instancia;
			}
		}

		/// <summary>Makes the platform the Social API's active one.</summary>
		public static PlayGamesPlatform Activate()
		{
			Log("activating");
			Social.Active = Instance;
			return Instance;
		}

		/// <summary>For tests: forgets the platform, so the next Activate builds a new one with a new client.</summary>
		public static void Reiniciar()
		{
			if (instancia != null && Social.Active == instancia)
				Social.Active = null;
			instancia = null;
		}

		static void Log(string texto)
		{
			if (DebugLogEnabled)
				Debug.Log("[Play Games] " + texto);
		}

		public ILocalUser localUser { get { return usuario; } }

		public void Authenticate(Action<bool> callback)
		{
			Log("Authenticate");
			cliente.Authenticate(callback);
		}

		public bool IsAuthenticated()
		{
			return cliente.IsAuthenticated();
		}

		public void SignOut()
		{
			Log("SignOut");
			cliente.SignOut();
		}

		public string GetUserId()
		{
			return cliente.GetUserId();
		}

		public string GetUserDisplayName()
		{
			return cliente.GetUserDisplayName();
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Log("ReportProgress " + achievementID + " " + progress);
			cliente.ReportProgress(achievementID, progress, callback);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Log("ReportScore " + score + " to " + board);
			cliente.SubmitScore(board, score, callback);
		}

		public void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			Log("LoadScores " + leaderboardID);
			cliente.LoadScores(leaderboardID, callback);
		}

		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			Log("LoadAchievementDescriptions");
			cliente.LoadAchievementDescriptions(callback);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			Log("LoadAchievements");
			cliente.LoadAchievements(callback);
		}

		public void ShowLeaderboardUI()
		{
			Log("ShowLeaderboardUI");
			cliente.ShowLeaderboardUI(null);
		}
	}
}
