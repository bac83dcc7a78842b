// Stand-in for the Unity engine: IMGUI (GUI, GUISkin, GUIStyle), GUIText and GUITexture. What is
// drawn each frame is recorded for the host's `screen`; a button is pressed when the host says so.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyle
	{
		public string name = string.Empty;
		public int fontSize;
		public GUIStyle() { }
		public GUIStyle(string nombre) { name = nombre; }
		public static implicit operator GUIStyle(string nombre) { return GUI.skin != null ? GUI.skin.GetStyle(nombre) : new GUIStyle(nombre); }
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle("label");
		public GUIStyle button = new GUIStyle("button");
		public GUIStyle box = new GUIStyle("box");
		public GUIStyle[] customStyles = new GUIStyle[0];

		public GUIStyle GetStyle(string nombre)
		{
			// Only label, button, box and customStyles are searched, while Unity's GetStyle also
			// finds the skin's other built-in styles.
			foreach (GUIStyle s in new[] { label, button, box }.Concat(customStyles))
				if (s != null && string.Equals(s.name, nombre, StringComparison.OrdinalIgnoreCase)) return s;
			Debug.LogWarning("Unable to find style '" + nombre + "' in skin '" + name + "'");
			return null;
		}
	}

	public static class GUI
	{
		public static GUISkin skin;
		static List<string> pase = new List<string>();
		static readonly List<string> porPresionar = new List<string>();

		/// <summary>What the last frame's OnGUI drew.</summary>
		public static List<string> Dibujado = new List<string>();

		/// <summary>For the host: the button with this label (or style name, when it has no text) is pressed in the next OnGUI.</summary>
		public static void Presionar(string etiqueta) { porPresionar.Add(etiqueta); }

		internal static void IniciarPase() { pase = new List<string>(); }
		internal static void TerminarPase()
		{
			Dibujado = pase;
			foreach (string e in porPresionar) Debug.Log("No IMGUI button '" + e + "' on screen");
			porPresionar.Clear();
		}
		internal static void Reiniciar() { pase.Clear(); Dibujado = new List<string>(); porPresionar.Clear(); skin = null; }

		public static void Label(Rect r, string texto) { pase.Add("Label: " + texto); }
		public static void Label(Rect r, string texto, GUIStyle estilo) { Label(r, texto); }
		public static void DrawTexture(Rect r, Texture t) { pase.Add("Texture: " + (t != null ? t.name : "null")); }
		public static bool Button(Rect r, string texto) { return Button(r, texto, null); }
		public static bool Button(Rect r, string texto, GUIStyle estilo)
		{
			string etiqueta = string.IsNullOrEmpty(texto) && estilo != null ? estilo.name : texto;
			pase.Add("Button: " + etiqueta);
			int i = porPresionar.IndexOf(etiqueta);
			if (i < 0) return false;
			porPresionar.RemoveAt(i);
			return true;
		}
	}

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public string text = string.Empty;
		public int fontSize;
		public Vector2 pixelOffset;

		/// <summary>
		/// The rectangle is estimated from the character count and font size, while Unity tests
		/// against the text as it is actually laid out.
		/// </summary>
		public bool HitTest(Vector3 p)
		{
			float alto = Math.Max(fontSize, 10);
			var r = new Rect(transform.position.x * Screen.width + pixelOffset.x, transform.position.y * Screen.height + pixelOffset.y - alto,
				Math.Max(1, text.Length) * alto * 0.6f, alto);
			return r.Contains(p);
		}
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;

		public bool HitTest(Vector3 p)
		{
			// Size comes from pixelInset alone; Unity also adds transform.localScale times the
			// screen size.
			var r = new Rect(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
			return r.Contains(p);
		}
	}
}
