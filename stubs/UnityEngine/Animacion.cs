// Stand-in for the Unity engine: Animator (parameters, and states with timed transitions from a
// controller that the scene gives; IK goals move the bones that the scene names, as an avatar would,
// on top of the offset that the state's clip puts on them)
// and the legacy Animation (clips with a length, events sent as messages, and an optional move).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }

	public struct AnimatorStateInfo
	{
		public int nameHash;
		public bool IsName(string nombre) { return Animator.StringToHash(nombre) == nameHash; }
	}

	public struct AnimatorTransitionInfo
	{
		public float normalizedTime;
	}

	/// <summary>The states (full names, the first is the default) and transitions of a controller:
	/// from one state to another when the int parameter equals the value, lasting a set time.</summary>
	public class RuntimeAnimatorController : Object
	{
		public List<string> estados = new List<string>();
		public List<Transicion> transiciones = new List<Transicion>();
		/// <summary>The offset that a state's clip puts on the IK goals' bones (indexed by AvatarIKGoal)
		/// from their rest pose; a state not listed leaves them at rest.</summary>
		public Dictionary<string, Vector3[]> poses = new Dictionary<string, Vector3[]>();

		public class Transicion
		{
			public string desde, hasta, parametro;
			public int valor;
			public float duracion;
		}
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		/// <summary>The bone that each IK goal moves, indexed by AvatarIKGoal.</summary>
		public Transform[] huesosIk = new Transform[4];

		readonly Dictionary<int, int> enteros = new Dictionary<int, int>();
		readonly Dictionary<int, float> flotantes = new Dictionary<int, float>();
		readonly Vector3[] posicionIk = new Vector3[4];
		readonly float[] pesoIk = new float[4];
		readonly Vector3?[] reposo = new Vector3?[4];
		int estado, destino;
		bool iniciado, enTransicion, pasoIk;
		float tiempoTransicion, duracionTransicion;
		public Vector3 posicionMirada;
		public float pesoMirada;

		public static int StringToHash(string nombre)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(nombre ?? string.Empty))
			{
				crc ^= b;
				for (int i = 0; i < 8; i++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}

		public void SetInteger(int hash, int valor) { enteros[hash] = valor; }
		public int GetInteger(int hash) { int v; return enteros.TryGetValue(hash, out v) ? v : 0; }
		public void SetFloat(int hash, float valor) { flotantes[hash] = valor; }
		public float GetFloat(int hash) { float v; return flotantes.TryGetValue(hash, out v) ? v : 0; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int capa)
		{
			Iniciar();
			return new AnimatorStateInfo { nameHash = estado };
		}
		public bool IsInTransition(int capa) { return enTransicion; }
		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int capa)
		{
			return enTransicion ? new AnimatorTransitionInfo { normalizedTime = tiempoTransicion / duracionTransicion } : new AnimatorTransitionInfo();
		}

		// As in Unity, the look target is taken only during OnAnimatorIK.
		public void SetLookAtPosition(Vector3 p) { if (pasoIk) posicionMirada = p; }
		public void SetLookAtWeight(float w) { if (pasoIk) pesoMirada = w; }
		public void SetIKPositionWeight(AvatarIKGoal meta, float w) { pesoIk[(int)meta] = Mathf.Clamp01(w); }
		public void SetIKPosition(AvatarIKGoal meta, Vector3 p) { posicionIk[(int)meta] = p; }

		void Iniciar()
		{
			if (iniciado || runtimeAnimatorController == null || runtimeAnimatorController.estados.Count == 0) return;
			iniciado = true;
			estado = StringToHash(runtimeAnimatorController.estados[0]);
		}

		/// <summary>One frame: the state machine, then OnAnimatorIK, then the goals' bones.</summary>
		internal void Actualizar()
		{
			Iniciar();
			if (!iniciado) return;
			if (enTransicion)
			{
				tiempoTransicion += Time.deltaTime;
				if (tiempoTransicion >= duracionTransicion) { enTransicion = false; estado = destino; }
			}
			else
			{
				foreach (RuntimeAnimatorController.Transicion t in runtimeAnimatorController.transiciones)
					if (StringToHash(t.desde) == estado && GetInteger(StringToHash(t.parametro)) == t.valor)
					{
						destino = StringToHash(t.hasta);
						duracionTransicion = Mathf.Max(t.duracion, Time.deltaTime);
						tiempoTransicion = 0;
						enTransicion = true;
						break;
					}
			}
			pasoIk = true;
			foreach (Component c in gameObject.componentes.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && !c.destruido) Mensajes.Enviar(c, "OnAnimatorIK", 0, true);
			pasoIk = false;
			for (int i = 0; i < 4; i++)
			{
				Transform hueso = huesosIk[i];
				if (hueso == null) continue;
				if (!reposo[i].HasValue) reposo[i] = hueso.localPosition;
				Vector3 pose = Pose(estado, i);
				if (enTransicion) pose = Vector3.Lerp(pose, Pose(destino, i), tiempoTransicion / duracionTransicion);
				hueso.localPosition = reposo[i].Value + pose;
				if (pesoIk[i] > 0) hueso.position = Vector3.Lerp(hueso.position, posicionIk[i], pesoIk[i]);
			}
		}

		Vector3 Pose(int hash, int meta)
		{
			foreach (KeyValuePair<string, Vector3[]> p in runtimeAnimatorController.poses)
				if (StringToHash(p.Key) == hash) return p.Value[meta];
			return Vector3.zero;
		}
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length = 1;
		public List<AnimationEvent> events = new List<AnimationEvent>();
		/// <summary>When set, the clip moves the object's local position from desde to hasta.</summary>
		public bool mueve;
		public Vector3 desde, hasta;
		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1;
		public bool enabled;
	}

	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
		[SerializeField] List<string> nombres = new List<string>();
		List<AnimationState> estados;
		AnimationState actual;

		List<AnimationState> Estados()
		{
			if (estados == null)
			{
				estados = new List<AnimationState>();
				for (int i = 0; i < clips.Count; i++) estados.Add(new AnimationState { name = nombres[i], clip = clips[i] });
			}
			return estados;
		}

		public void AddClip(AnimationClip c, string nombre)
		{
			clips.Add(c); nombres.Add(nombre);
			if (estados != null) estados.Add(new AnimationState { name = nombre, clip = c });
		}
		public AnimationState this[string nombre] { get { return Estados().FirstOrDefault(s => s.name == nombre); } }
		public IEnumerator GetEnumerator() { return Estados().GetEnumerator(); }

		public bool Play(string nombre)
		{
			AnimationState s = this[nombre];
			if (s == null) { Debug.Log("The animation state " + nombre + " could not be played because it couldn't be found!"); return false; }
			if (actual != null) actual.enabled = false;
			actual = s; s.time = 0; s.enabled = true;
			return true;
		}
		public void CrossFade(string nombre) { Play(nombre); }

		internal void Actualizar()
		{
			if (actual == null) return;
			AnimationState s = actual;
			float antes = s.time;
			s.time += Time.deltaTime * s.speed;
			if (s.clip.mueve) transform.localPosition = Vector3.Lerp(s.clip.desde, s.clip.hasta, s.time / s.clip.length);
			if (s.time >= s.clip.length) { s.enabled = false; actual = null; }
			foreach (AnimationEvent e in s.clip.events.ToArray())
				if ((e.time > antes || (antes == 0 && e.time == 0)) && e.time <= s.time)
					gameObject.SendMessage(e.functionName, null, SendMessageOptions.RequireReceiver);
		}
	}
}
