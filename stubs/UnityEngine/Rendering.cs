// Stand-in for the Unity engine: cameras, renderers, materials, textures, text and the GUI elements.
// Nothing is drawn: each part holds its values, which the stand-in player prints.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		internal Vector2 mainTextureOffset;
		internal Material() { }
		internal Material(Material source) { color = source.color; mainTextureOffset = source.mainTextureOffset; name = source.name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		internal Material sharedMaterial;
		/// <summary>The size of the mesh, a unit cube unless set.</summary>
		internal Vector3 meshSize = Vector3.one;
		[NonSerialized] bool ownMaterial;

		/// <summary>As in the engine, the first read gives this renderer its own copy of the material.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial) { sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial); ownMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}

		public Bounds bounds
		{
			get { return Bounds.Around(transform.position, transform.rotation, Vector3.Scale(transform.lossyScale, meshSize) * 0.5f); }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time;
	}

	public class ParticleSystem : Component
	{
		internal bool playing = true;
		public void Stop() { playing = false; }
	}

	public enum TransparencySortMode { Orthographic }

	public class Camera : Behaviour
	{
		public float fov = 60f;
		public float near = 0.3f;
		public TransparencySortMode transparencySortMode;

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in Engine.All<Camera>())
				{
					if (!c.enabled) continue;
					if (c.gameObject.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		/// <summary>A perspective ray from the near plane through a screen point in pixels.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fov * Math.PI / 360.0), aspect = (float)Screen.width / Screen.height;
			float x = (position.x / Screen.width * 2f - 1f) * tan * aspect, y = (position.y / Screen.height * 2f - 1f) * tan;
			Vector3 dir = transform.rotation * new Vector3(x, y, 1f);
			return new Ray(transform.position + dir * near, dir);
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Texture : Object
	{
		public int width = 64, height = 64;
	}

	public class Texture2D : Texture
	{
		internal Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Font : Object
	{
		internal int fontSize = 16;
	}

	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Font font;
		Material mat;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
	}

	public class GUIContent
	{
		internal string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		public Font font;

		/// <summary>Half the font size per character of the longest line, 1.2 font sizes per line.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			int size = font != null ? font.fontSize : 16, longest = 0;
			string[] lines = (content.text ?? "").Split('\n');
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			return new Vector2(longest * size * 0.5f, lines.Length * size * 1.2f);
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}
}
