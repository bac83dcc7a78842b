// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour), destroyed-is-null, Instantiate's copying, messages, coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Only one member is defined, unlike Unity's HideFlags, which has several flags.
	/// </summary>
	[Flags]
	public enum HideFlags { HideAndDontSave = 13 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type t) { m_Type0 = t; }
	}

	public class Object
	{
		internal bool destruido;
		string nombre;
		public HideFlags hideFlags;

		public virtual string name { get { return nombre; } set { nombre = value; } }

		static bool EsNulo(Object o) { return ReferenceEquals(o, null) || o.destruido; }
		public static bool operator ==(Object a, Object b)
		{
			bool na = EsNulo(a), nb = EsNulo(b);
			if (na || nb) return na && nb;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !EsNulo(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && EsNulo(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t)
		{
			if (EsNulo(obj)) return;
			EngineHost.ProgramarDestruccion(obj, t);
		}

		public static Object Instantiate(Object original) { return Clonador.Clonar(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clonador.Clonar(original, position, rotation); }

		public static Object FindObjectOfType(Type tipo)
		{
			foreach (Object o in FindObjectsOfType(tipo)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type tipo)
		{
			var lista = new List<Object>();
			foreach (GameObject go in EngineHost.Vivos())
			{
				if (!go.activeInHierarchy) continue;
				if (tipo.IsAssignableFrom(typeof(GameObject))) lista.Add(go);
				foreach (Component c in go.componentes)
					if (tipo.IsInstanceOfType(c) && !c.destruido) lista.Add(c);
			}
			return lista.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> componentes = new List<Component>();
		internal bool activoPropio = true;
		internal bool esPrefab;
		Transform _transform;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.gameObject = this;
			componentes.Add(_transform);
			EngineHost.Registrar(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activoPropio; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = _transform; t != null; t = t.parent)
					if (!t.gameObject.activoPropio) return false;
				return true;
			}
		}

		public void SetActive(bool valor)
		{
			if (activoPropio == valor) return;
			bool antes = activeInHierarchy;
			activoPropio = valor;
			bool ahora = activeInHierarchy;
			if (antes == ahora || esPrefab) return;
			if (ahora) EngineHost.Activado(this);
			else EngineHost.Desactivado(this);
		}


		public Component GetComponent(Type tipo)
		{
			foreach (Component c in componentes) if (tipo.IsInstanceOfType(c) && !c.destruido) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return componentes.Where(c => c is T && !c.destruido).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var lista = new List<T>();
			Recorrer(_transform, includeInactive, lista);
			return lista.ToArray();
		}
		static void Recorrer<T>(Transform t, bool inactivos, List<T> lista)
		{
			if (!inactivos && !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.componentes) if (c is T && !c.destruido) lista.Add((T)(object)c);
			foreach (Transform h in t.hijos.ToArray()) Recorrer(h, inactivos, lista);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type tipo)
		{
			foreach (RequireComponent r in tipo.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(tipo, true);
			c.gameObject = this;
			componentes.Add(c);
			EngineHost.ComponenteNuevo(c);
			return c;
		}

		public void SendMessage(string metodo, SendMessageOptions opciones) { SendMessage(metodo, null, opciones); }
		public void SendMessage(string metodo, object valor, SendMessageOptions opciones)
		{
			bool recibido = false;
			if (activeInHierarchy && !destruido)
				foreach (Component c in componentes.ToArray())
					if (c is MonoBehaviour && !c.destruido)
						recibido |= Mensajes.Enviar(c, metodo, valor, true);
			if (!recibido && opciones == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + metodo + " has no receiver!");
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public static GameObject Find(string nombre)
		{
			if (nombre.Contains("/"))
			{
				string[] partes = nombre.Trim('/').Split('/');
				GameObject raiz = Find(partes[0]);
				if (raiz == null) return null;
				Transform t = raiz.transform.Find(string.Join("/", partes.Skip(1)));
				return t != null ? t.gameObject : null;
			}
			return EngineHost.Vivos().FirstOrDefault(g => g.name == nombre && g.activeInHierarchy);
		}
		/// <summary>
		/// A tag that matches nothing gives null here; Unity throws when the tag is not defined in
		/// the project's tag list.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return EngineHost.Vivos().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }

		public Renderer renderer { get { return go.renderer; } }
		public AudioSource audio { get { return go.audio; } }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				EngineHost.HabilitadoCambio(this);
			}
		}
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float segundos;
		public WaitForSeconds(float seconds) { segundos = seconds; }
	}
	public class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> pila = new Stack<IEnumerator>();
		internal MonoBehaviour dueno;
		internal string nombre;
		internal bool terminada;
		internal object espera;
		internal float hasta;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool despierto, iniciado, habilitadoLlamado;
		internal readonly List<Coroutine> corrutinas = new List<Coroutine>();

		public static void print(object mensaje) { Debug.Log(mensaje); }

		public Coroutine StartCoroutine(IEnumerator rutina) { return Corrutinas.Iniciar(this, rutina, null); }
		public Coroutine StartCoroutine(string metodo, object valor)
		{
			MethodInfo m = Mensajes.Buscar(GetType(), metodo, valor);
			if (m == null) { Debug.LogError("Coroutine '" + metodo + "' couldn't be started!"); return null; }
			var rutina = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { valor } : null);
			return Corrutinas.Iniciar(this, rutina, metodo);
		}
		public void StopCoroutine(string metodo)
		{
			foreach (Coroutine c in corrutinas.ToArray()) if (c.nombre == metodo) c.terminada = true;
			corrutinas.RemoveAll(c => c.terminada);
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in corrutinas) c.terminada = true;
			corrutinas.Clear();
		}

		public void Invoke(string metodo, float tiempo) { EngineHost.Invocar(this, metodo, tiempo); }
	}

	/// <summary>Finds the game's message methods by name, public or private, as Unity does.</summary>
	internal static class Mensajes
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static MethodInfo[] Todos(Type tipo, string nombre)
		{
			MethodInfo[] r;
			if (cache.TryGetValue((tipo, nombre), out r)) return r;
			var lista = new List<MethodInfo>();
			for (Type t = tipo; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == nombre && !m.IsGenericMethod && m.GetParameters().Length <= 1
						&& !lista.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
						lista.Add(m);
			r = lista.ToArray();
			cache[(tipo, nombre)] = r;
			return r;
		}

		public static MethodInfo Buscar(Type tipo, string nombre, object valor)
		{
			MethodInfo sinParametros = null;
			foreach (MethodInfo m in Todos(tipo, nombre))
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 0) { sinParametros = sinParametros ?? m; continue; }
				Type pt = p[0].ParameterType;
				if (valor == null ? !pt.IsValueType || p[0].HasDefaultValue : pt.IsInstanceOfType(valor)) return m;
			}
			return sinParametros;
		}

		public static bool Tiene(Type tipo, string nombre) { return Todos(tipo, nombre).Length > 0; }

		/// <summary>Calls the method; an exception is printed and the caller goes on, as in Unity.</summary>
		public static bool Enviar(object destino, string nombre, object valor, bool conValor)
		{
			MethodInfo m = Buscar(destino.GetType(), nombre, valor);
			if (m == null) return false;
			ParameterInfo[] p = m.GetParameters();
			object[] args = p.Length == 0 ? null : new[] { valor ?? (p[0].HasDefaultValue ? p[0].DefaultValue : null) };
			Llamar(destino, m, args);
			return true;
		}

		public static object Llamar(object destino, MethodInfo m, object[] args)
		{
			try { return m.Invoke(destino, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}
	}

	/// <summary>Instantiate: the whole hierarchy copied, each component made new through its
	/// constructor and its serialized fields copied; references inside the hierarchy point to the copy.</summary>
	internal static class Clonador
	{
		public static Object Clonar(Object original, Vector3? posicion, Quaternion? rotacion)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component))
				return ClonarAsset(original);
			GameObject fuente = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			var mapa = new Dictionary<Object, Object>();
			var nuevos = new List<GameObject>();
			GameObject copia;
			EngineHost.suspenderCicloVida++;
			try
			{
				copia = CopiarObjetos(fuente.transform, null, mapa, nuevos);
				foreach (var par in mapa.ToArray())
					if (par.Key is Component) CopiarCampos(par.Key, par.Value, mapa, 0);
			}
			finally { EngineHost.suspenderCicloVida--; }
			copia.name = fuente.name + "(Clone)";
			if (posicion.HasValue) copia.transform.position = posicion.Value;
			if (rotacion.HasValue) copia.transform.rotation = rotacion.Value;
			if (EngineHost.suspenderCicloVida == 0)
				foreach (GameObject go in nuevos) EngineHost.Despertar(go);
			if (original is Component) return mapa[original];
			return copia;
		}

		static Object ClonarAsset(Object original)
		{
			var copia = (Object)Activator.CreateInstance(original.GetType(), true);
			CopiarCampos(original, copia, new Dictionary<Object, Object>(), 0);
			copia.name = original.name + "(Clone)";
			return copia;
		}

		static GameObject CopiarObjetos(Transform t, Transform padre, Dictionary<Object, Object> mapa, List<GameObject> nuevos)
		{
			GameObject o = t.gameObject;
			var g = new GameObject(o.name) { tag = o.tag, layer = o.layer };
			g.activoPropio = o.activoPropio;
			nuevos.Add(g);
			mapa[o] = g;
			Transform nt = g.transform;
			if (padre != null) { nt.padre = padre; padre.hijos.Add(nt); }
			nt.localPosition = t.localPosition;
			nt.localRotation = t.localRotation;
			nt.localScale = t.localScale;
			mapa[t] = nt;
			foreach (Component c in o.componentes)
			{
				if (c is Transform || c.destruido) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = g;
				g.componentes.Add(nc);
				mapa[c] = nc;
			}
			foreach (Transform h in t.hijos) CopiarObjetos(h, nt, mapa, nuevos);
			return g;
		}

		internal static bool Serializado(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		internal static IEnumerable<FieldInfo> Campos(Type tipo)
		{
			for (Type t = tipo; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serializado(f)) yield return f;
		}

		static void CopiarCampos(object desde, object hacia, Dictionary<Object, Object> mapa, int nivel)
		{
			foreach (FieldInfo f in Campos(desde.GetType()))
			{
				object v;
				if (Copiar(f.FieldType, f.GetValue(desde), mapa, nivel, out v)) f.SetValue(hacia, v);
			}
		}

		/// <summary>What Unity's loading gives a scene object: no serialized array, list or
		/// [Serializable] field is left null.</summary>
		internal static void Normalizar(object o, int nivel)
		{
			foreach (FieldInfo f in Campos(o.GetType()))
			{
				object v = f.GetValue(o);
				if (v != null)
				{
					if (nivel < 7 && f.FieldType.IsClass && !typeof(Object).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(string) && Copiable(f.FieldType)) Normalizar(v, nivel + 1);
					continue;
				}
				object nuevo;
				if (Copiar(f.FieldType, null, new Dictionary<Object, Object>(), nivel, out nuevo) && nuevo != null && !typeof(Object).IsAssignableFrom(f.FieldType))
					f.SetValue(o, nuevo);
			}
		}

		static bool Copiable(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Namespace == "UnityEngine")
				|| (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType);
		}

		static bool Copiar(Type tipo, object valor, Dictionary<Object, Object> mapa, int nivel, out object resultado)
		{
			resultado = valor;
			if (tipo.IsArray)
			{
				Type e = tipo.GetElementType();
				if (!Copiable(e) || e.IsArray) return false;
				if (valor == null) { resultado = Array.CreateInstance(e, 0); return true; }
				var a = (Array)valor;
				var na = Array.CreateInstance(e, a.Length);
				for (int i = 0; i < a.Length; i++) { object x; Copiar(e, a.GetValue(i), mapa, nivel, out x); na.SetValue(x, i); }
				resultado = na;
				return true;
			}
			if (tipo.IsGenericType && tipo.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type e = tipo.GetGenericArguments()[0];
				if (!Copiable(e) || e.IsArray) return false;
				var nl = (IList)Activator.CreateInstance(tipo);
				if (valor != null)
					foreach (object x in (IList)valor) { object y; Copiar(e, x, mapa, nivel, out y); nl.Add(y); }
				resultado = nl;
				return true;
			}
			if (!Copiable(tipo)) return false;
			if (typeof(Object).IsAssignableFrom(tipo))
			{
				Object o = valor as Object, otro;
				if (o != null && mapa.TryGetValue(o, out otro)) resultado = otro;
				return true;
			}
			if (tipo.IsClass && tipo != typeof(string))
			{
				if (nivel >= 7) { resultado = null; return true; }
				if (valor == null) { resultado = Activator.CreateInstance(tipo, true); return true; }
				// The copy keeps the value's runtime type, so a subclass survives; Unity's
				// serialization builds the field's declared type and drops the subclass's own
				// fields.
				object n = Activator.CreateInstance(valor.GetType(), true);
				CopiarCampos(valor, n, mapa, nivel + 1);
				resultado = n;
			}
			return true;
		}
	}
}
