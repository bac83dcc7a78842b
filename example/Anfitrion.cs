/*
 * Drives the game with no device attached. Iniciar resets the engine host, points PlayerPrefs at a
 * file, fakes an Android screen, starts a ServidorWeb, registers the scenes and loads one.
 * Ejecutar then reads one script line at a time and turns it into taps, drags, key releases, UI
 * messages, trigger contacts or text dumps, running frames so the game reacts before the next
 * line. Buscar is the shared lookup every command uses to turn a name or tag into objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Hace la parte de Unity: registra las dos escenas, corre como el reproductor de Android, carga
/// la escena 0 y ejecuta los comandos, uno por linea.
/// </summary>
public class Anfitrion
{
	public ServidorWeb servidor;

	public void Iniciar(int ancho, int alto, float dpi, string archivoPrefs, int escena = 0)
	{
		// The reset comes first so that objects from an earlier run do not carry over. The prefs
		// file is set before Recargar so that it reads from the new file.
		EngineHost.Reiniciar();
		PlayerPrefs.ArchivoPrefs = archivoPrefs;
		PlayerPrefs.Recargar();
		Screen.width = ancho;
		Screen.height = alto;
		Screen.dpi = dpi;
		Application.platform = RuntimePlatform.Android;
		Application.isEditor = false;
		servidor = new ServidorWeb();
		servidor.Iniciar();
		// These indexes are what LoadLevel and the escena argument use; the default 0 starts at
		// Menu.
		EngineHost.RegisterScene(0, "Menu", EscenaMenu.Construir);
		EngineHost.RegisterScene(1, "Juego", EscenaJuego.Construir);
		EngineHost.RegisterScene(2, "Inventario", EscenaInventario.Construir);
		Application.LoadLevel(escena);
		// One frame after loading lets the scene's objects start before the first command.
		EngineHost.Frame();
	}

	public void Terminar()
	{
		PlayerPrefs.Save();
		servidor.Detener();
	}

	public bool Termino { get { return EngineHost.QuitRequested; } }

	static float Numero(string texto)
	{
		return float.Parse(texto, CultureInfo.InvariantCulture);
	}

	/// <summary>Un comando; despues de cada entrada corre un frame para que el juego la vea.</summary>
	public void Ejecutar(string linea)
	{
		// Splitting drops repeated spaces, so "tap  10 20" reads as "tap 10 20". Arguments are
		// read by position with no count check, so a line short of arguments throws
		// IndexOutOfRangeException.
		string[] p = linea.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if(p.Length == 0 || p[0].StartsWith("#"))
			return;
		// Commands that end in break get one EngineHost.Frame() at the bottom. The wait, swipe,
		// drag, screen, inspect and unknown cases return instead, because they run their own
		// frames or only read state.
		switch(p[0])
		{
			case "wait":
				EngineHost.Run(Numero(p[1]));
				return;
			case "key":
				Input.SoltarTecla((KeyCode)Enum.Parse(typeof(KeyCode), p[1]));
				break;
			case "click":
				// Active matches come first, so Take(1) prefers an active object. With no match,
				// nothing is sent but the frame still runs.
				foreach(GameObject go in Buscar(p[1]).Take(1))
					go.SendMessage(p[2], null, SendMessageOptions.RequireReceiver);
				break;
			case "type":
				foreach(GameObject go in Buscar(p[1]).Take(1))
					go.GetComponent<UIInput>().value = string.Join(" ", p.Skip(2));
				break;
			case "gui":
				GUI.Presionar(string.Join(" ", p.Skip(1)));
				break;
			case "tap":
				Tocar(new Vector2(Numero(p[1]), Numero(p[2])), true, true);
				break;
			case "down":
				Tocar(new Vector2(Numero(p[1]), Numero(p[2])), true, false);
				break;
			case "up":
				Tocar(new Vector2(Numero(p[1]), Numero(p[2])), false, true);
				break;
			case "swipe":
				foreach(GameObject go in Buscar(p[2]).Take(1))
				{
					Vector2 inicio = PuntoEnPantalla(go);
					// Any word other than left, right or up means down. The swipe covers an eighth
					// of the screen width, so on an 800-pixel screen it moves 100 pixels.
					Vector2 dir = p[1] == "left" ? new Vector2(-1, 0) : p[1] == "right" ? new Vector2(1, 0) : p[1] == "up" ? new Vector2(0, 1) : new Vector2(0, -1);
					Arrastrar(inicio, inicio + dir * (Screen.width / 8f));
				}
				return;
			case "drag":
				foreach(GameObject go in Buscar(p[1]).Take(1))
					Arrastrar(PuntoEnPantalla(go), new Vector2(Numero(p[2]), Numero(p[3])));
				return;
			case "contact":
				Contacto(p[1], p[2], p.Length > 3 && p[3] == "nearest");
				break;
			case "screen":
				Pantalla();
				return;
			case "inspect":
				foreach(GameObject go in Buscar(p[1]).Take(1))
					Inspeccionar(go);
				return;
			default:
				Debug.Log("Unknown command: " + linea);
				return;
		}
		EngineHost.Frame();
	}

	/// <summary>Los objetos con ese nombre o esa etiqueta, los activos primero.</summary>
	public static IEnumerable<GameObject> Buscar(string nombre)
	{
		// OrderBy is stable, so within the active group and within the inactive group the engine's
		// own order is kept.
		GameObject[] encontrados = EngineHost.Vivos().Where(g => g.name == nombre || g.tag == nombre)
			.OrderBy(g => g.activeInHierarchy ? 0 : 1).ToArray();
		if(encontrados.Length == 0)
			Debug.Log("No object named " + nombre);
		return encontrados;
	}

	static Vector2 PuntoEnPantalla(GameObject go)
	{
		Collider c = go.GetComponent<Collider>();
		// The collider's bounds center is used when there is one; the z depth from
		// WorldToScreenPoint is dropped in the conversion to Vector2.
		Vector3 centro = c != null ? c.bounds.center : go.transform.position;
		return Camera.main.WorldToScreenPoint(centro);
	}

	void Tocar(Vector2 punto, bool bajar, bool subir)
	{
		if(bajar)
		{
			Input.PonerToque(punto);
			EasyTouch.FingerDown(punto);
		}
		// A full tap keeps the finger down for one frame so that the game sees a press before the
		// release.
		if(bajar && subir)
			EngineHost.Frame();
		if(subir)
		{
			EasyTouch.FingerUp(punto);
			Input.PonerToque(null);
		}
	}

	void Arrastrar(Vector2 desde, Vector2 hasta)
	{
		Tocar(desde, true, false);
		EngineHost.Frame();
		// The finger visits the midpoint and then the end, one frame each. From (100, 200) to
		// (300, 200) it passes (200, 200), for four frames in all counting the release.
		Vector2 medio = (desde + hasta) / 2;
		Input.PonerToque(medio);
		EasyTouch.FingerMove(medio);
		EngineHost.Frame();
		Input.PonerToque(hasta);
		EasyTouch.FingerMove(hasta);
		EngineHost.Frame();
		Tocar(hasta, false, true);
		EngineHost.Frame();
	}

	/// <summary>Con "nearest", cada A toca solo el B mas cercano: la pista repite sus piezas y sus triggers.</summary>
	void Contacto(string a, string b, bool cercano)
	{
		// Only active objects take part. With "nearest", each A is paired with the single B whose
		// transform is closest.
		GameObject[] unos = Buscar(a).Where(g => g.activeInHierarchy).ToArray();
		GameObject[] otros = Buscar(b).Where(g => g.activeInHierarchy).ToArray();
		foreach(GameObject x in unos)
			foreach(GameObject y in cercano ? otros.OrderBy(o => Vector3.Distance(o.transform.position, x.transform.position)).Take(1).ToArray() : otros)
			{
				// The Unity bool test skips objects destroyed by an earlier message in this loop.
				if(x == y || !x || !y || Apagado(x) || Apagado(y))
					continue;
				Debug.Log("Contact: " + x.name + " - " + y.name);
				x.SendMessage("OnTriggerEnter", y.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
				// Checked again because the first OnTriggerEnter can destroy either object.
				if(x && y)
					y.SendMessage("OnTriggerEnter", x.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
			}
	}

	/// <summary>La física no toca un collider apagado.</summary>
	static bool Apagado(GameObject go)
	{
		Collider c = go.GetComponent<Collider>();
		return c != null && !c.enabled;
	}

	void Pantalla()
	{
		foreach(GameObject go in EngineHost.Vivos().Where(g => g.activeInHierarchy))
			foreach(Component c in go.GetComponents<Component>())
			{
				if(c is UILabel && ((UILabel)c).enabled)
					Debug.Log("Label " + go.name + ": " + ((UILabel)c).text);
				if(c is UIInput)
					Debug.Log("Input " + go.name + ": " + ((UIInput)c).value);
				if(c is GUIText && ((GUIText)c).enabled)
					Debug.Log("GUIText " + go.name + ": " + ((GUIText)c).text);
				if(c is UISprite && ((UISprite)c).enabled)
					Debug.Log("Sprite " + go.name + ": " + ((UISprite)c).spriteName);
			}
		foreach(string control in GUI.Dibujado)
			Debug.Log("IMGUI " + control);
	}

	static void Inspeccionar(GameObject go)
	{
		Transform t = go.transform;
		Debug.Log(go.name + " (active " + go.activeInHierarchy + ", tag " + go.tag + ")");
		Debug.Log("  Transform position=" + t.position + " rotation=" + t.eulerAngles + " localPosition=" + t.localPosition + " parent=" + (t.parent != null ? t.parent.name : "none"));
		foreach(Component c in go.GetComponents<Component>())
		{
			if(c is Transform)
				continue;
			Debug.Log("  " + c.GetType().Name);
			// Walks up the class chain, stopping at the Unity base types. DeclaredOnly makes each
			// level print only its own fields, so inherited fields appear once.
			for(Type tipo = c.GetType(); tipo != null && tipo != typeof(MonoBehaviour) && tipo != typeof(Component) && tipo != typeof(UnityEngine.Object); tipo = tipo.BaseType)
				foreach(FieldInfo f in tipo.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Names containing "<" and compiler-generated fields are property backing
					// fields and are skipped.
					if(f.Name.Contains("<") || f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
						continue;
					Debug.Log("    " + f.Name + " = " + Valor(f.GetValue(c)));
				}
		}
	}

	static string Valor(object v)
	{
		if(v == null)
			return "null";
		// The bool cast is Unity's alive check, so a destroyed object prints "null".
		if(v is UnityEngine.Object)
			return ((UnityEngine.Object)v) ? ((UnityEngine.Object)v).name : "null";
		if(v is Delegate)
			return ((Delegate)v).Method.Name;
		// Strings are caught before IEnumerable; otherwise a string would print as a list of
		// characters.
		if(v is string)
			return "\"" + v + "\"";
		// Collections show at most their first 12 items, each formatted by this method, so nested
		// lists are capped too.
		if(v is IEnumerable)
			return "[" + string.Join(", ", ((IEnumerable)v).Cast<object>().Take(12).Select(Valor)) + "]";
		return Convert.ToString(v, CultureInfo.InvariantCulture);
	}
}
