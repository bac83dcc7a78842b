// Stand-in for the Unity engine: the player loop that Unity runs and the host drives. It keeps the
// live objects, calls their messages in Unity's order, runs coroutines and invokes, destroys at the
// end of the frame and switches scenes from the builders that the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Where logs, sounds and the stand-ins' messages go.</summary>
		public static TextWriter Output = Console.Out;
		public static bool QuitRequested;

		static readonly List<GameObject> vivos = new List<GameObject>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> escenas = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly List<KeyValuePair<Object, float>> porDestruir = new List<KeyValuePair<Object, float>>();
		static readonly List<Invocacion> invocaciones = new List<Invocacion>();
		static readonly List<Action> despues = new List<Action>();
		internal static readonly List<Coroutine> corrutinas = new List<Coroutine>();
		internal static int suspenderCicloVida;
		static bool enFrame;
		static int escenaPendiente = -1;
		internal static AsyncOperation cargaAsync;
		internal static int cargaAsyncEscena;

		class Invocacion { public MonoBehaviour mb; public string metodo; public float tiempo; }

		// ---- for the host ----

		public static void RegisterScene(int index, string name, Action build) { escenas[index] = new KeyValuePair<string, Action>(name, build); }

		/// <summary>Runs an action at the start of the next frame, as plug-ins answer on a later frame.</summary>
		public static void Later(Action accion) { despues.Add(accion); }

		/// <summary>Marks an object built by the host as a prefab: not in the scene, never awake, only copied.</summary>
		public static GameObject HacerPrefab(GameObject go)
		{
			go.esPrefab = true;
			vivos.Remove(go);
			foreach (Transform h in go.transform.hijos) HacerPrefab(h.gameObject);
			return go;
		}

		public static void Run(float segundos)
		{
			int frames = Mathf.RoundToInt(segundos / Time.deltaTime);
			for (int i = 0; i < frames && !QuitRequested; i++) Frame();
		}

		/// <summary>Forgets every object, scene and pending call: a fresh start for the next host.</summary>
		public static void Reiniciar()
		{
			foreach (GameObject go in vivos.ToArray()) if (go.transform.parent == null) Destruir(go);
			vivos.Clear(); escenas.Clear(); porDestruir.Clear(); invocaciones.Clear(); despues.Clear(); corrutinas.Clear();
			escenaPendiente = -1; cargaAsync = null; QuitRequested = false; suspenderCicloVida = 0;
			Time.time = 0; Time.frameCount = 0;
			Application.loadedLevel = -1; Application.loadedLevelName = string.Empty;
			Input.Reiniciar(); GUI.Reiniciar();
			Social.Active = null; RenderSettings.skybox = null;
		}

		public static IEnumerable<GameObject> Vivos() { return vivos.Where(g => !g.destruido).ToArray(); }

		public static void Frame()
		{
			enFrame = true;
			Time.frameCount++;
			Time.time += Time.deltaTime;
			Action[] acciones = despues.ToArray();
			despues.Clear();
			foreach (Action a in acciones)
			{
				try { a(); } catch (Exception e) { Debug.LogException(e); }
			}
			LlamarStarts();
			// No FixedUpdate or physics step runs in this frame; Unity runs them before Update, as
			// often as time requires.
			LlamarATodos("Update", true);
			CorrerCorrutinas(false);
			CorrerInvocaciones();
			LlamarStarts();
			LlamarATodos("LateUpdate", true);
			// Animators and Animations advance here, after LateUpdate; Unity evaluates them
			// between Update and LateUpdate, so in Unity LateUpdate already sees the new pose.
			foreach (GameObject go in Vivos())
				if (go.activeInHierarchy)
					foreach (Component c in go.componentes.ToArray())
					{
						if (c is Animator && ((Animator)c).enabled) ((Animator)c).Actualizar();
						if (c is Animation && ((Animation)c).enabled) ((Animation)c).Actualizar();
					}
			GUI.IniciarPase();
			LlamarATodos("OnGUI", true);
			GUI.TerminarPase();
			CorrerCorrutinas(true);
			foreach (var par in porDestruir.ToArray())
				if (par.Value <= Time.time + 1e-4f) { porDestruir.Remove(par); if (par.Key) Destruir(par.Key); }
			Input.FinDeFrame();
			enFrame = false;
			if (cargaAsync != null)
			{
				// Progress rises by 0.1 per frame up to 0.9, whatever the scene holds, and the
				// scene switches on the following frame: from 0 it reaches 0.9 after nine frames,
				// and the switch comes on the tenth. Unity's progress follows the real load.
				if (cargaAsync.progress < 0.9f) cargaAsync.progress = Mathf.Min(0.9f, cargaAsync.progress + 0.1f);
				else { AsyncOperation a = cargaAsync; cargaAsync = null; CambiarEscena(cargaAsyncEscena); a.progress = 1; a.isDone = true; }
			}
			if (escenaPendiente >= 0) { int e = escenaPendiente; escenaPendiente = -1; CambiarEscena(e); }
		}

		// ---- scenes ----

		internal static int IndiceEscena(string nombre)
		{
			foreach (var e in escenas) if (e.Value.Key == nombre) return e.Key;
			Debug.LogError("Level '" + nombre + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return -1;
		}

		internal static void CargarEscena(int indice)
		{
			if (!escenas.ContainsKey(indice)) { Debug.LogError("Level " + indice + " couldn't be loaded because it has not been added to the build settings."); return; }
			if (enFrame) escenaPendiente = indice; else CambiarEscena(indice);
		}

		static void CambiarEscena(int indice)
		{
			foreach (GameObject go in vivos.ToArray()) if (!go.destruido && go.transform.parent == null) Destruir(go);
			porDestruir.Clear();
			invocaciones.Clear();
			Application.loadedLevel = indice;
			Application.loadedLevelName = escenas[indice].Key;
			suspenderCicloVida++;
			try { escenas[indice].Value(); }
			finally { suspenderCicloVida--; }
			foreach (GameObject go in vivos.ToArray())
				foreach (Component c in go.componentes) Clonador.Normalizar(c, 0);
			foreach (GameObject go in vivos.ToArray()) Despertar(go);
		}

		// ---- lifecycle ----

		internal static void Registrar(GameObject go) { vivos.Add(go); }

		internal static void ComponenteNuevo(Component c)
		{
			if (c.gameObject.esPrefab || suspenderCicloVida > 0) return;
			Despertar(c.gameObject);
		}

		/// <summary>Awake and OnEnable for the components of an active object that have not had them.</summary>
		internal static void Despertar(GameObject go)
		{
			if (go.destruido || go.esPrefab || !go.activeInHierarchy) return;
			foreach (Component c in go.componentes.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb == null || mb.destruido) continue;
				if (!mb.despierto)
				{
					mb.despierto = true;
					Mensajes.Enviar(mb, "Awake", null, false);
				}
				if (mb.enabled && !mb.habilitadoLlamado && go.activeInHierarchy && !mb.destruido)
				{
					mb.habilitadoLlamado = true;
					Mensajes.Enviar(mb, "OnEnable", null, false);
				}
			}
		}

		static IEnumerable<GameObject> Jerarquia(GameObject go)
		{
			yield return go;
			foreach (Transform h in go.transform.hijos.ToArray())
				foreach (GameObject g in Jerarquia(h.gameObject)) yield return g;
		}

		internal static void Activado(GameObject go)
		{
			if (suspenderCicloVida > 0) return;
			foreach (GameObject g in Jerarquia(go).ToArray()) Despertar(g);
		}

		internal static void Desactivado(GameObject go)
		{
			if (suspenderCicloVida > 0) return;
			foreach (GameObject g in Jerarquia(go).ToArray())
				foreach (Component c in g.componentes.ToArray())
				{
					var mb = c as MonoBehaviour;
					if (mb == null) continue;
					mb.StopAllCoroutines();
					if (mb.habilitadoLlamado)
					{
						mb.habilitadoLlamado = false;
						Mensajes.Enviar(mb, "OnDisable", null, false);
					}
				}
		}

		internal static void HabilitadoCambio(Behaviour b)
		{
			var mb = b as MonoBehaviour;
			if (mb == null || suspenderCicloVida > 0 || mb.gameObject.esPrefab || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled) Despertar(mb.gameObject);
			else if (mb.habilitadoLlamado)
			{
				mb.habilitadoLlamado = false;
				Mensajes.Enviar(mb, "OnDisable", null, false);
			}
		}

		internal static void ProgramarDestruccion(Object obj, float t) { porDestruir.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		/// <summary>Destroys at once: OnDisable and OnDestroy for what had them, children with it.</summary>
		internal static void Destruir(Object obj)
		{
			if (obj.destruido) return;
			var go = obj as GameObject;
			if (go != null)
			{
				foreach (GameObject g in Jerarquia(go).ToArray())
					foreach (Component c in g.componentes.ToArray()) DestruirComponente(c);
				foreach (GameObject g in Jerarquia(go).ToArray()) { g.destruido = true; vivos.Remove(g); }
				if (go.transform.padre != null) go.transform.padre.hijos.Remove(go.transform);
				return;
			}
			var comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component."); return; }
				DestruirComponente(comp);
				comp.gameObject.componentes.Remove(comp);
				return;
			}
			obj.destruido = true;
		}

		static void DestruirComponente(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb != null && !mb.destruido)
			{
				mb.StopAllCoroutines();
				invocaciones.RemoveAll(i => i.mb == mb);
				if (mb.habilitadoLlamado) { mb.habilitadoLlamado = false; Mensajes.Enviar(mb, "OnDisable", null, false); }
				if (mb.despierto) Mensajes.Enviar(mb, "OnDestroy", null, false);
			}
			c.destruido = true;
		}

		// ---- per frame ----

		static IEnumerable<MonoBehaviour> Activos()
		{
			foreach (GameObject go in Vivos())
				if (go.activeInHierarchy)
					foreach (Component c in go.componentes.ToArray())
					{
						var mb = c as MonoBehaviour;
						if (mb != null && !mb.destruido && mb.despierto) yield return mb;
					}
		}

		static void LlamarStarts()
		{
			bool hubo = true;
			while (hubo)
			{
				hubo = false;
				foreach (MonoBehaviour mb in Activos().ToArray())
				{
					if (mb.iniciado || !mb.enabled || mb.destruido || !mb.gameObject.activeInHierarchy) continue;
					mb.iniciado = true;
					hubo = true;
					var m = Mensajes.Buscar(mb.GetType(), "Start", null);
					if (m == null) continue;
					object r = Mensajes.Llamar(mb, m, null);
					if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
				}
			}
		}

		static void LlamarATodos(string mensaje, bool soloHabilitados)
		{
			foreach (MonoBehaviour mb in Activos().ToArray())
			{
				if (mb.destruido || !mb.gameObject.activeInHierarchy || (soloHabilitados && (!mb.enabled || !mb.iniciado))) continue;
				if (Mensajes.Tiene(mb.GetType(), mensaje)) Mensajes.Enviar(mb, mensaje, null, false);
			}
		}

		/// <summary>OnApplicationQuit to every live behaviour, then the host ends.</summary>
		internal static void Salir()
		{
			foreach (MonoBehaviour mb in Activos().ToArray()) Mensajes.Enviar(mb, "OnApplicationQuit", null, false);
			PlayerPrefs.Save();
			QuitRequested = true;
		}

		internal static void Invocar(MonoBehaviour mb, string metodo, float t) { invocaciones.Add(new Invocacion { mb = mb, metodo = metodo, tiempo = Time.time + t }); }

		static void CorrerInvocaciones()
		{
			foreach (Invocacion i in invocaciones.ToArray())
			{
				if (i.tiempo > Time.time + 1e-4f) continue;
				invocaciones.Remove(i);
				if (i.mb && !i.mb.destruido)
				{
					var m = Mensajes.Buscar(i.mb.GetType(), i.metodo, null);
					if (m == null) Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.metodo + " couldn't be called.");
					else Mensajes.Llamar(i.mb, m, m.GetParameters().Length == 0 ? null : new object[] { Type.Missing });
				}
			}
		}

		static void CorrerCorrutinas(bool finDeFrame)
		{
			foreach (Coroutine c in corrutinas.ToArray())
			{
				if (c.terminada || !c.dueno || !c.dueno.gameObject.activeInHierarchy) continue;
				if (Corrutinas.Lista(c, finDeFrame)) Corrutinas.Avanzar(c);
			}
			corrutinas.RemoveAll(c => c.terminada || !c.dueno);
		}
	}

	internal static class Corrutinas
	{
		public static Coroutine Iniciar(MonoBehaviour mb, IEnumerator rutina, string nombre)
		{
			var c = new Coroutine { dueno = mb, nombre = nombre };
			if (rutina == null) { c.terminada = true; return c; }
			c.pila.Push(rutina);
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				c.terminada = true;
				return c;
			}
			mb.corrutinas.Add(c);
			EngineHost.corrutinas.Add(c);
			Avanzar(c);
			return c;
		}

		/// <summary>Whether what the coroutine waits for has come.</summary>
		public static bool Lista(Coroutine c, bool finDeFrame)
		{
			object e = c.espera;
			if (e is WaitForEndOfFrame) return finDeFrame;
			if (finDeFrame) return false;
			if (e is WaitForSeconds) return Time.time + 1e-4f >= c.hasta;
			if (e is Coroutine) return ((Coroutine)e).terminada;
			// A WWW is ready at its first check, once Esperar returns, so the coroutine goes on in
			// the frame after its yield; Unity resumes only on the frame after the download
			// finishes.
			if (e is WWW) { ((WWW)e).Esperar(); return true; }
			if (e is AsyncOperation) return ((AsyncOperation)e).isDone;
			return Time.frameCount > c.hasta;
		}

		public static void Avanzar(Coroutine c)
		{
			while (!c.terminada && c.pila.Count > 0)
			{
				IEnumerator tope = c.pila.Peek();
				bool sigue;
				try { sigue = tope.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Terminar(c); return; }
				if (!sigue) { c.pila.Pop(); continue; }
				object actual = tope.Current;
				if (actual is IEnumerator) { c.pila.Push((IEnumerator)actual); continue; }
				c.espera = actual;
				if (actual is WaitForSeconds) c.hasta = Time.time + ((WaitForSeconds)actual).segundos;
				else c.hasta = Time.frameCount;
				if (actual is WaitForSeconds && ((WaitForSeconds)actual).segundos <= 0) c.espera = null;
				return;
			}
			Terminar(c);
		}

		static void Terminar(Coroutine c)
		{
			c.terminada = true;
			if (c.dueno != null) c.dueno.corrutinas.Remove(c);
		}
	}
}
