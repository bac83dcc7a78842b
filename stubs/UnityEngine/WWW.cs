// Stand-in for the Unity engine: WWW and WWWForm, real HTTP with HttpClient. The code's `*.example`
// hosts go to the address in the GAME_SERVER_URL setting (the game's web server stand-in).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> campos = new List<KeyValuePair<string, string>>();
		public void AddField(string nombre, string valor) { campos.Add(new KeyValuePair<string, string>(nombre, valor)); }
		public void AddField(string nombre, int valor) { AddField(nombre, valor.ToString()); }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient cliente = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task tarea;
		string texto = string.Empty, fallo;

		public WWW(string url, WWWForm form)
		{
			string destino = Destino(url);
			tarea = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = form == null ? await cliente.GetAsync(destino)
						: await cliente.PostAsync(destino, new FormUrlEncodedContent(form.campos));
					texto = await r.Content.ReadAsStringAsync();
					if (!r.IsSuccessStatusCode) fallo = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e) { fallo = e.InnerException != null ? e.InnerException.Message : e.Message; }
			});
		}

		static string Destino(string url)
		{
			Uri u;
			string servidor = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(servidor) || !Uri.TryCreate(url, UriKind.Absolute, out u) || !u.Host.EndsWith(".example")) return url;
			return servidor.TrimEnd('/') + u.PathAndQuery;
		}

		/// <summary>The frame that waits on it waits until the answer is in.</summary>
		internal void Esperar() { try { tarea.Wait(TimeSpan.FromSeconds(15)); } catch { } }

		public bool isDone { get { return tarea.IsCompleted; } }
		public string error { get { return isDone ? fallo : null; } }
		public string text { get { return isDone ? texto : string.Empty; } }
		public void Dispose() { }
	}
}
