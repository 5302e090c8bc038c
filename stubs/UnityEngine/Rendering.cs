// Stand-in for UnityEngine's rendering types: nothing is drawn. Camera (and Camera.main), Renderer,
// Material, Texture2D (pixels that wrap around outside the size), Mesh, MeshFilter, ParticleEmitter, GUIText.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>()
					.FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class Material : Object { }

	public class Texture2D : Object
	{
		Color[] pixels;
		public int width { get; private set; }
		public int height { get; private set; }
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		int Index(int x, int y) { return (int)Mathf.Repeat(y, height) * width + (int)Mathf.Repeat(x, width); }
		public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color color) { pixels[Index(x, y)] = color; }
		public void Apply() { }
	}

	public class Mesh : Object
	{
		Vector3[] points = new Vector3[0];
		/// <summary>A copy, as in Unity.</summary>
		public Vector3[] vertices { get { return (Vector3[])points.Clone(); } set { points = (Vector3[])value.Clone(); } }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		Mesh own;
		/// <summary>This filter's own copy of sharedMesh, made on first use, as in Unity.</summary>
		public Mesh mesh { get { if (own == null || sharedMesh != own) own = sharedMesh = new Mesh { vertices = sharedMesh == null ? new Vector3[0] : sharedMesh.vertices }; return own; } }
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
		/// <summary>Particles are drawn effects; the stand-in only counts them.</summary>
		public int particleCount { get; private set; }
		public void Emit(int count) { particleCount += count; }
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
	}
}
