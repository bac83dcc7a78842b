// Stand-in for the Play Games plug-in's AndroidClient: signs in a local player named by a setting and keeps
// the scores and achievement progress reported to it in memory for the run; answers on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.Android
{
	public class AndroidClient : IPlayGamesClient
	{
		/// <summary>Environment variable naming the player who signs in.</summary>
		public const string VariableJugador = "PLAYGAMES_PLAYER";
		public const string JugadorPorDefecto = "Jugador";

		/// <summary>The game's achievements: id and the walls each one stands for.</summary>
		static readonly string[] idsLogros = {
			"ACHIEVEMENT_25_WALLS_ID", "ACHIEVEMENT_50_WALLS_ID", "ACHIEVEMENT_75_WALLS_ID",
			"ACHIEVEMENT_100_WALLS_ID", "ACHIEVEMENT_125_WALLS_ID"
		};
		static readonly int[] murosLogros = { 25, 50, 75, 100, 125 };

		class Entrada
		{
			public string id;
			public string nombre;
			public long valor;
		}

		// Static, so what was reported lasts through scene changes for the whole run.
		static readonly Dictionary<string, List<Entrada>> tablas = new Dictionary<string, List<Entrada>>();
		static readonly Dictionary<string, double> progreso = new Dictionary<string, double>();
		static readonly Dictionary<string, DateTime> fechasProgreso = new Dictionary<string, DateTime>();

		bool autenticado;
		string nombre = string.Empty;
		string id = string.Empty;

		/// <summary>For tests: forgets every score and all achievement progress.</summary>
		public static void Reiniciar()
		{
			tablas.Clear();
			progreso.Clear();
			fechasProgreso.Clear();
		}

		static string NombreConfigurado()
		{
			string valor = Environment.GetEnvironmentVariable(VariableJugador);
			// The player's name comes from the PLAYGAMES_PLAYER environment variable, or Jugador
			// when that is unset or empty, and the id is built from it at sign-in. The real client
			// takes both from the signed-in Google account.
			return string.IsNullOrEmpty(valor) ? JugadorPorDefecto : valor;
		}

		public void Authenticate(Action<bool> callback)
		{
			string nuevoNombre = autenticado ? nombre : NombreConfigurado();
			Debug.Log("Play Games: signing in " + nuevoNombre);
			EngineHost.Later(() => {
				if (!autenticado)
				{
					nombre = nuevoNombre;
					id = "local-" + nombre;
					autenticado = true;
					Debug.Log("Play Games: signed in " + nombre + " (id " + id + ")");
				}
				if (callback != null)
					callback(true);
			});
		}

		public bool IsAuthenticated()
		{
			return autenticado;
		}

		public void SignOut()
		{
			if (autenticado)
				Debug.Log("Play Games: signed out " + nombre);
			autenticado = false;
			nombre = string.Empty;
			id = string.Empty;
		}

		public string GetUserId()
		{
			return id;
		}

		public string GetUserDisplayName()
		{
			return nombre;
		}

		public void SubmitScore(string leaderboardId, long score, Action<bool> callback)
		{
			bool hecho = false;
			if (!autenticado)
				Debug.Log("Play Games: score " + score + " not sent to " + leaderboardId + ": nobody signed in");
			else if (string.IsNullOrEmpty(leaderboardId))
				Debug.Log("Play Games: score " + score + " not sent: no leaderboard id");
			else
			{
				List<Entrada> tabla;
				if (!tablas.TryGetValue(leaderboardId, out tabla))
				{
					tabla = new List<Entrada>();
					tablas[leaderboardId] = tabla;
				}
				Entrada propia = tabla.Find(e => e.id == id);
				if (propia == null)
				{
					propia = new Entrada { id = id, nombre = nombre, valor = score };
					tabla.Add(propia);
				}
				else if (score > propia.valor)
				{
					propia.valor = score;
				}
				Debug.Log("Play Games: score " + score + " sent to " + leaderboardId + " for " + nombre + " (best " + propia.valor + ")");
				hecho = true;
			}
			Responder(callback, hecho);
		}

		public void LoadScores(string leaderboardId, Action<IScore[]> callback)
		{
			IScore[] puntajes = Puntajes(leaderboardId);
			Debug.Log("Play Games: " + puntajes.Length + " scores loaded from " + leaderboardId);
			if (callback != null)
				EngineHost.Later(() => callback(puntajes));
		}

		/// <summary>The leaderboard best first, ranked from 1; empty while nobody is signed in.</summary>
		IScore[] Puntajes(string leaderboardId)
		{
			List<Entrada> tabla;
			if (!autenticado || leaderboardId == null || !tablas.TryGetValue(leaderboardId, out tabla))
				return new IScore[0];
			List<Entrada> orden = new List<Entrada>(tabla);
			orden.Sort((a, b) => b.valor.CompareTo(a.valor));
			IScore[] puntajes = new IScore[orden.Count];
			for (int i = 0; i < orden.Count; i++)
			{
				puntajes[i] = new PlayGamesScore {
					leaderboardID = leaderboardId,
					value = orden[i].valor,
					userID = orden[i].id,
					rank = i + 1
				};
			}
			return puntajes;
		}

		public void ReportProgress(string achievementId, double progress, Action<bool> callback)
		{
			bool hecho = false;
			if (!autenticado)
				Debug.Log("Play Games: progress of " + achievementId + " not sent: nobody signed in");
			else if (Array.IndexOf(idsLogros, achievementId) < 0)
				Debug.Log("Play Games: no achievement " + achievementId);
			else
			{
				double anterior;
				progreso.TryGetValue(achievementId, out anterior);
				double nuevo = Math.Max(anterior, Math.Min(100, progress));
				progreso[achievementId] = nuevo;
				fechasProgreso[achievementId] = DateTime.Now;
				Debug.Log("Play Games: achievement " + achievementId + " at " + nuevo + "%" + (nuevo >= 100 ? " (unlocked)" : ""));
				hecho = true;
			}
			Responder(callback, hecho);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			IAchievement[] logros = autenticado ? Logros() : new IAchievement[0];
			Debug.Log("Play Games: " + logros.Length + " achievements loaded");
			if (callback != null)
				EngineHost.Later(() => callback(logros));
		}

		static IAchievement[] Logros()
		{
			IAchievement[] logros = new IAchievement[idsLogros.Length];
			for (int i = 0; i < idsLogros.Length; i++)
			{
				double valor;
				DateTime fecha;
				progreso.TryGetValue(idsLogros[i], out valor);
				fechasProgreso.TryGetValue(idsLogros[i], out fecha);
				logros[i] = new PlayGamesAchievement { id = idsLogros[i], percentCompleted = valor, lastReportedDate = fecha };
			}
			return logros;
		}

		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			IAchievementDescription[] descripciones = new IAchievementDescription[autenticado ? idsLogros.Length : 0];
			for (int i = 0; i < descripciones.Length; i++)
				descripciones[i] = new PlayGamesAchievementDescription { title = "Pass " + murosLogros[i] + " walls" };
			Debug.Log("Play Games: " + descripciones.Length + " achievement descriptions loaded");
			if (callback != null)
				EngineHost.Later(() => callback(descripciones));
		}

		/// <summary>Prints the leaderboard (or every leaderboard when no id is given) instead of showing it.</summary>
		public void ShowLeaderboardUI(string leaderboardId)
		{
			if (!autenticado)
			{
				Debug.Log("Play Games: no leaderboard UI: nobody signed in");
				return;
			}
			List<string> ids = new List<string>();
			if (leaderboardId != null)
				ids.Add(leaderboardId);
			else
				ids.AddRange(tablas.Keys);
			if (ids.Count == 0)
				Debug.Log("Play Games leaderboards: none has scores");
			foreach (string tabla in ids)
			{
				string texto = "Play Games leaderboard " + tabla + ":";
				IScore[] puntajes = Puntajes(tabla);
				if (puntajes.Length == 0)
					texto += " no scores";
				foreach (IScore p in puntajes)
					texto += "\n\t" + p.rank + ". " + NombreDe(tabla, p.userID) + " " + p.value;
				Debug.Log(texto);
			}
		}

		static string NombreDe(string tabla, string idJugador)
		{
			Entrada e = tablas[tabla].Find(x => x.id == idJugador);
			return e == null ? idJugador : e.nombre;
		}

		static void Responder(Action<bool> callback, bool hecho)
		{
			if (callback != null)
				EngineHost.Later(() => callback(hecho));
		}
	}
}
