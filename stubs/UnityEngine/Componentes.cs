// Stand-in for the Unity engine: renderers, materials, shaders, textures, GL (values only), the
// camera's plain perspective projection, box colliders for raycasts, rigidbodies that keep what is
// set on them, and audio sources that print the clips they play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public Shader() { }
		public Shader(string nombre) { name = nombre; }
		public static void WarmupAllShaders() { }
	}

	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;
		[SerializeField] List<string> nombresFloat = new List<string>();
		[SerializeField] List<float> valoresFloat = new List<float>();

		public Material() { }
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : string.Empty; }
		/// <summary>
		/// Unity compiles this text as shader source; here the text only becomes the name of a new
		/// Shader.
		/// </summary>
		public Material(string contenido) { shader = new Shader(contenido); }
		public Material(Material fuente)
		{
			name = fuente.name; shader = fuente.shader; mainTexture = fuente.mainTexture; color = fuente.color;
			nombresFloat.AddRange(fuente.nombresFloat); valoresFloat.AddRange(fuente.valoresFloat);
		}
		public void SetFloat(string nombre, float valor)
		{
			int i = nombresFloat.IndexOf(nombre);
			if (i < 0) { nombresFloat.Add(nombre); valoresFloat.Add(valor); } else valoresFloat[i] = valor;
		}
		public float GetFloat(string nombre) { int i = nombresFloat.IndexOf(nombre); return i < 0 ? 0 : valoresFloat[i]; }
		/// <summary>
		/// Always true, and nothing is set up; Unity returns false when the pass cannot be used.
		/// </summary>
		public bool SetPass(int pase) { return true; }
	}

	public static class RenderSettings { public static Material skybox; }

	public static class GL
	{
		public const int LINES = 1;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadPixelMatrix() { }
		public static void Begin(int modo) { }
		public static void End() { }
		public static void Vertex3(float x, float y, float z) { }
	}

	/// <summary>Bounds come from a size that the scene gives (the mesh it would have), scaled.</summary>
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material compartido;
		[SerializeField] bool propio;
		public Vector3 size = Vector3.one;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material sharedMaterial { get { return compartido; } set { compartido = value; propio = false; } }
		/// <summary>This renderer's own copy, made on first read, as Unity does.</summary>
		public Material material
		{
			get
			{
				if (!propio && compartido != null)
				{
					compartido = new Material(compartido) { name = compartido.name + " (Instance)" };
					propio = true;
				}
				return compartido;
			}
			set { compartido = value; propio = true; }
		}
		/// <summary>
		/// Scaled size around the position only, ignoring rotation and the mesh's own center, where
		/// Unity's bounds enclose the rotated mesh in world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	/// <summary>A box, for raycasts; no physics runs (contacts come from the host).</summary>
	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }

		public bool Raycast(Ray rayo, out RaycastHit hit, float distancia)
		{
			hit = new RaycastHit();
			if (!enabled || !gameObject.activeInHierarchy) return false;
			Vector3 o = transform.InverseTransformPoint(rayo.origin) - center;
			Vector3 d = transform.InverseTransformPoint(rayo.origin + rayo.direction) - center - o;
			Vector3 ext = size * 0.5f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < -ext[i] || o[i] > ext[i]) return false;
					continue;
				}
				float t1 = (-ext[i] - o[i]) / d[i], t2 = (ext[i] - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			if (tmax < tmin || tmax < 0) return false;
			float t = tmin >= 0 ? tmin : 0;
			Vector3 punto = transform.TransformPoint(o + d * t + center);
			float dist = (punto - rayo.origin).magnitude;
			if (dist > distancia) return false;
			// Only point and distance are filled; Unity also fills the normal, the collider and
			// the other hit fields.
			hit.point = punto; hit.distance = dist;
			return true;
		}
	}
	public class BoxCollider : Collider { }
	public class MeshCollider : Collider { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		[SerializeField] Vector3 fuerzas;
		/// <summary>
		/// Forces are only summed; nothing turns them into velocity or movement, unlike Unity's
		/// physics step.
		/// </summary>
		public void AddForce(Vector3 f) { fuerzas = fuerzas + f; }
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip() { }
		public AudioClip(string nombre, float duracion) { name = nombre; length = duracion; }
	}

	/// <summary>Prints the name of each clip it plays; isPlaying holds for the clip's length.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		[SerializeField] float sonandoHasta = -1;

		public bool isPlaying { get { return Time.time < sonandoHasta; } }
		public void Play() { Sonar(clip); }
		public void PlayOneShot(AudioClip c) { Sonar(c); }
		void Sonar(AudioClip c)
		{
			if (c == null) return;
			Debug.Log("Sound: " + c.name);
			sonandoHasta = Math.Max(sonandoHasta, Time.time + c.length);
		}
	}

	/// <summary>A plain perspective projection from the camera's pose.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.Vivos())
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						var c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		Vector3 Direccion(float x, float y)
		{
			float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3((2 * x / Screen.width - 1) * t * aspect, (2 * y / Screen.height - 1) * t, 1);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.position + transform.rotation * (Direccion(p.x, p.y) * p.z); }
		/// <summary>
		/// The ray starts at the camera's position; Unity's starts on the near clip plane.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(transform.position, transform.rotation * Direccion(p.x, p.y)); }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (Math.Abs(local.z) < 1e-6f) return new Vector3(0, 0, 0);
			float x = (local.x / local.z / (t * aspect) + 1) * Screen.width / 2;
			float y = (local.y / local.z / t + 1) * Screen.height / 2;
			return new Vector3(x, y, local.z);
		}
	}
}
