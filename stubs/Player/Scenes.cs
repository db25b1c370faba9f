// Stand-in for the Unity player: the game's scenes, built in code with the objects and fields that
// each scene's scripts use, as the editor's scene files would hold them. Art is blank placeholders.
using UnityEngine;

static partial class Scenes
{
	internal static void Build(int level)
	{
		switch (level)
		{
			case 0: MainMenu(); break;
			case 1: Loading(); break;
			case 2: Game(); break;
			case 5: Shop(); break;
			case 6: CowStories(); break;
			case 7: Credits(); break;
			case 8: Tutorial(); break;
			case 9: Story(0); break;
			case 10: Story(1); break;
		}
	}

	static readonly Font font = new Font { name = "font", fontSize = 32 };
	static readonly Color grey = new Color(0.5f, 0.5f, 0.5f, 1f);

	static GameObject Obj(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static Texture2D Tex(string name, int width, int height)
	{
		return new Texture2D(width, height) { name = name };
	}

	static AudioClip Clip(string name, float seconds)
	{
		return new AudioClip { name = name, seconds = seconds };
	}

	static AudioSource Sound(GameObject go, string clip, float seconds)
	{
		AudioSource a = go.AddComponent<AudioSource>();
		a.clip = Clip(clip, seconds);
		return a;
	}

	/// <summary>Takes a built object out of the scene, as a prefab that scripts instantiate.</summary>
	static T Asset<T>(T c) where T : Component
	{
		Engine.MakeAsset(c.gameObject);
		return c;
	}

	static GUIManager Gui(string name)
	{
		return Obj(name, null).AddComponent<GUIManager>();
	}

	static GUIWrapper Element(GameObject go, ANCHOR anchor, float x, float y, float z, bool touchable)
	{
		GUIWrapper g = go.AddComponent<GUIWrapper>();
		g.screenAnchor = anchor;
		g.textureAnchor = ANCHOR.CENTER;
		g.position = new Vector3(x, y, z);
		g.color = grey;
		g.touchable = touchable;
		return g;
	}

	/// <summary>A texture element; with a pressed texture it swaps while held.</summary>
	static GUIWrapper Button(Transform parent, string name, Texture2D tex, ANCHOR anchor, float x, float y, bool touchable = true, Texture2D pressed = null)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<GUITexture>().texture = tex;
		GUIWrapper g = Element(go, anchor, x, y, 0f, touchable);
		g.primaryTexture = tex;
		g.secondaryTexture = pressed;
		return g;
	}

	static GUIWrapper Label(Transform parent, string name, string text, ANCHOR anchor, float x, float y, bool touchable = false)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<GUIText>().font = font;
		GUIWrapper g = Element(go, anchor, x, y, 1f, touchable);
		g.text = text;
		g.color = Color.white;
		return g;
	}

	/// <summary>A body with a box collider, hung from the world at its top.</summary>
	static Rigidbody HangingBody(string name, Transform parent, Vector3 position, Vector3 size, int layer)
	{
		GameObject go = Obj(name, parent, position.x, position.y, position.z);
		go.layer = layer;
		go.AddComponent<BoxCollider>().size = size;
		go.AddComponent<MeshRenderer>().meshSize = size;
		Rigidbody rb = go.AddComponent<Rigidbody>();
		go.AddComponent<HingeJoint>().anchor = new Vector3(0f, size.y / 2f, 0f);
		return rb;
	}

	static Camera MainCamera(Vector3 position, float fov)
	{
		GameObject go = Obj("Main Camera", null, position.x, position.y, position.z);
		go.tag = "MainCamera";
		Camera c = go.AddComponent<Camera>();
		c.fov = fov;
		return c;
	}
}
