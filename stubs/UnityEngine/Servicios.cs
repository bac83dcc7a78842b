// Stand-in for the Unity engine: Time, Screen, Input, Application, Debug, PlayerPrefs (kept in a
// file that the host names), SystemInfo, AsyncOperation. The host sets what the device would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum SystemLanguage { Chinese = 6, English = 10, Spanish = 34 }
	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, Landscape = 3 }
	public enum TouchPhase { Began, Moved, Ended }
	public enum KeyCode { Escape = 27 }

	public static class Time
	{
		/// <summary>
		/// A plain field fixed at 1/30 s until the host changes it, whereas Unity measures each
		/// frame's time.
		/// </summary>
		public static float deltaTime = 1f / 30f;
		public static float time;
		public static int frameCount;
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 1280;
		public static float dpi = 320;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> soltadas = new HashSet<KeyCode>();
		static readonly List<Touch> toques = new List<Touch>();
		public static Vector3 mousePosition;

		/// <summary>For the host: the key counts as released during the next frame.</summary>
		public static void SoltarTecla(KeyCode k) { soltadas.Add(k); }
		/// <summary>For the host: a finger on the screen at a point, or none.</summary>
		public static void PonerToque(Vector2? posicion)
		{
			toques.Clear();
			if (posicion.HasValue)
			{
				toques.Add(new Touch { position = posicion.Value });
				mousePosition = posicion.Value;
			}
		}
		internal static void FinDeFrame() { soltadas.Clear(); }
		internal static void Reiniciar() { soltadas.Clear(); toques.Clear(); mousePosition = Vector3.zero; }

		public static bool GetKeyUp(KeyCode k) { return soltadas.Contains(k); }
		public static int touchCount { get { return toques.Count; } }
		public static Touch GetTouch(int i) { return toques[i]; }
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static int loadedLevel = -1;
		public static string loadedLevelName = string.Empty;

		public static void LoadLevel(int indice) { EngineHost.CargarEscena(indice); }
		/// <summary>
		/// An unknown scene name loads nothing and reports nothing here, whereas Unity logs an
		/// error.
		/// </summary>
		public static void LoadLevel(string nombre) { int i = EngineHost.IndiceEscena(nombre); if (i >= 0) EngineHost.CargarEscena(i); }
		public static AsyncOperation LoadLevelAsync(int indice)
		{
			var a = new AsyncOperation();
			EngineHost.cargaAsync = a;
			EngineHost.cargaAsyncEscena = indice;
			return a;
		}
		public static AsyncOperation LoadLevelAsync(string nombre) { return LoadLevelAsync(EngineHost.IndiceEscena(nombre)); }
		public static void Quit() { EngineHost.Salir(); }
	}

	public class AsyncOperation : YieldInstruction
	{
		public float progress;
		public bool isDone;
	}

	public static class SystemInfo
	{
		public static string deviceName = "Host";
	}

	public static class Debug
	{
		public static void Log(object mensaje) { EngineHost.Output.WriteLine(Texto(mensaje)); }
		public static void LogWarning(object mensaje) { EngineHost.Output.WriteLine("Warning: " + Texto(mensaje)); }
		public static void LogError(object mensaje) { EngineHost.Output.WriteLine("Error: " + Texto(mensaje)); }
		public static void LogException(Exception e)
		{
			string pila = (e.StackTrace ?? string.Empty).Split('\n').FirstOrDefault(l => l.Trim().Length > 0) ?? string.Empty;
			EngineHost.Output.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + pila.Trim());
		}
		static string Texto(object o) { return o == null ? "Null" : Convert.ToString(o, CultureInfo.InvariantCulture); }
	}

	/// <summary>Values kept in the file that the host names (ArchivoPrefs), so they last between runs.</summary>
	public static class PlayerPrefs
	{
		public static string ArchivoPrefs;
		static Dictionary<string, string> valores;

		static Dictionary<string, string> Valores()
		{
			if (valores != null) return valores;
			valores = new Dictionary<string, string>();
			if (ArchivoPrefs != null && File.Exists(ArchivoPrefs))
				foreach (string linea in File.ReadAllLines(ArchivoPrefs))
				{
					int i = linea.IndexOf('\t');
					if (i > 0) valores[Uri.UnescapeDataString(linea.Substring(0, i))] = Uri.UnescapeDataString(linea.Substring(i + 1));
				}
			return valores;
		}

		/// <summary>For the host: reads the file again (a new start of the program).</summary>
		public static void Recargar() { valores = null; }

		/// <summary>
		/// Values reach the file only through this call, whereas Unity also saves them when the
		/// application quits.
		/// </summary>
		public static void Save()
		{
			if (ArchivoPrefs == null) return;
			File.WriteAllLines(ArchivoPrefs, Valores().Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
		public static bool HasKey(string k) { return Valores().ContainsKey(k); }
		public static void SetInt(string k, int v) { Valores()[k] = v.ToString(CultureInfo.InvariantCulture); }
		public static void SetString(string k, string v) { Valores()[k] = v ?? string.Empty; }
		public static int GetInt(string k) { return GetInt(k, 0); }
		public static int GetInt(string k, int defecto)
		{
			string s; int v;
			// Any stored text that parses as an integer is returned, so a SetString value can be
			// read here, whereas Unity keeps the types apart and gives the default.
			return Valores().TryGetValue(k, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defecto;
		}
		public static string GetString(string k) { return GetString(k, string.Empty); }
		public static string GetString(string k, string defecto) { string s; return Valores().TryGetValue(k, out s) ? s : defecto; }
	}
}
