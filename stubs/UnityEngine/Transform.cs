// Stand-in for the Unity engine: Transform, a real hierarchy with Unity's rules (setting parent
// keeps the world pose, Translate and Rotate in local space, rotations kept at unit length).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform padre;
		internal readonly List<Transform> hijos = new List<Transform>();
		Vector3 posLocal = Vector3.zero;
		Quaternion rotLocal = Quaternion.identity;
		Vector3 escalaLocal = Vector3.one;

		public Vector3 localPosition { get { return posLocal; } set { posLocal = value; } }
		public Quaternion localRotation { get { return rotLocal; } set { rotLocal = Quaternion.Normalizar(value); } }
		public Vector3 localScale { get { return escalaLocal; } set { escalaLocal = value; } }

		public Vector3 position
		{
			get { return padre == null ? posLocal : padre.TransformPoint(posLocal); }
			set { posLocal = padre == null ? value : padre.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return padre == null ? rotLocal : padre.rotation * rotLocal; }
			set { rotLocal = Quaternion.Normalizar(padre == null ? value : Quaternion.Inverse(padre.rotation) * value); }
		}
		public Vector3 lossyScale
		{
			// The scales are multiplied component by component and rotation is ignored, whereas
			// Unity derives lossyScale from the world matrix, rotation included.
			get { return padre == null ? escalaLocal : Vector3.Scale(padre.lossyScale, escalaLocal); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return rotLocal.eulerAngles; } set { rotLocal = Quaternion.Euler(value); } }

		/// <summary>Setting the parent keeps the world pose, as Unity does.</summary>
		public Transform parent
		{
			get { return padre; }
			set
			{
				if (padre == value) return;
				Vector3 pos = position, escala = lossyScale;
				Quaternion rot = rotation;
				bool activo = gameObject.activeInHierarchy;
				if (padre != null) padre.hijos.Remove(this);
				padre = value;
				if (padre != null)
				{
					padre.hijos.Add(this);
					if (padre.gameObject.esPrefab) EngineHost.HacerPrefab(gameObject);
				}
				position = pos;
				rotation = rot;
				Vector3 ep = padre == null ? Vector3.one : padre.lossyScale;
				escalaLocal = new Vector3(Div(escala.x, ep.x), Div(escala.y, ep.y), Div(escala.z, ep.z));
				bool ahora = gameObject.activeInHierarchy;
				if (activo != ahora && !gameObject.esPrefab)
				{
					if (ahora) EngineHost.Activado(gameObject); else EngineHost.Desactivado(gameObject);
				}
			}
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Transform root { get { Transform t = this; while (t.padre != null) t = t.padre; return t; } }
		public int childCount { get { return hijos.Count; } }
		public Transform GetChild(int i) { return hijos[i]; }
		/// <summary>
		/// This walks a copy of the child list, so reparenting inside a foreach cannot disturb it,
		/// whereas Unity's enumerator reads the live children by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return hijos.ToArray().GetEnumerator(); }

		public Transform Find(string nombre)
		{
			Transform t = this;
			foreach (string parte in nombre.Split('/'))
			{
				Transform encontrado = null;
				foreach (Transform h in t.hijos) if (h.gameObject.name == parte) { encontrado = h; break; }
				if (encontrado == null) return null;
				t = encontrado;
			}
			return t;
		}
		public Transform FindChild(string nombre) { return Find(nombre); }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 r = rotLocal * Vector3.Scale(escalaLocal, p) + posLocal;
			return padre == null ? r : padre.TransformPoint(r);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = padre == null ? p : padre.InverseTransformPoint(p);
			Vector3 r = Quaternion.Inverse(rotLocal) * (local - posLocal);
			return new Vector3(Div(r.x, escalaLocal.x), Div(r.y, escalaLocal.y), Div(r.z, escalaLocal.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(Vector3 d) { position = position + TransformDirection(d); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public void Rotate(Vector3 euler) { rotLocal = Quaternion.Normalizar(rotLocal * Quaternion.Euler(euler)); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		public void LookAt(Vector3 punto) { LookAt(punto, Vector3.up); }
		public void LookAt(Vector3 punto, Vector3 arriba)
		{
			Vector3 d = punto - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, arriba);
		}
	}
}
