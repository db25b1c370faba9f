// Stand-in for the Unity player on a phone. It opens scene 0 (or the scene given as the argument),
// runs the frame loop, takes typed commands from standard input and prints the screen on "show":
//   tap X Y | tap NAME | drag X1 Y1 X2 Y2 SECONDS | key Escape | tilt X Y | wait SECONDS | show | quit
// Screen points are pixels from the bottom left.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Program
{
	const float HoldSeconds = 0.1f;

	public static int Main(string[] args)
	{
		Start(args.Length > 0 ? int.Parse(args[0]) : 0);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string output = Run(line);
			if (output.Length > 0) Console.Write(output);
		}
		if (Engine.Log.Count > 0) Console.Write(TakeLog());
		return 0;
	}

	/// <summary>A new start of the player on the given scene.</summary>
	public static void Start(int scene)
	{
		Engine.Reset();
		LayerMask.userLayers["cow"] = 8;
		Engine.SceneBuilder = Scenes.Build;
		Engine.LoadScene(scene, false);
		Wait(HoldSeconds);
	}

	/// <summary>Runs one typed command; "show" returns the screen, an unknown command its usage.</summary>
	public static string Run(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		CultureInfo c = CultureInfo.InvariantCulture;
		try
		{
			switch (w[0])
			{
				case "tap":
					Vector3 at = w.Length == 3 ? new Vector3(float.Parse(w[1], c), float.Parse(w[2], c), 0f) : Find(string.Join(" ", w, 1, w.Length - 1));
					Input.Press(at); Wait(HoldSeconds); Input.Release(at); Wait(HoldSeconds);
					return "";
				case "drag":
					Vector3 from = new Vector3(float.Parse(w[1], c), float.Parse(w[2], c), 0f), to = new Vector3(float.Parse(w[3], c), float.Parse(w[4], c), 0f);
					int steps = Math.Max(1, (int)Math.Round(float.Parse(w[5], c) / Time.frameDelta));
					Input.Press(from); Frame();
					for (int i = 1; i <= steps && !Engine.QuitRequested; i++) { Input.Move(from + (to - from) * ((float)i / steps)); Frame(); }
					Input.Release(to); Wait(HoldSeconds);
					return "";
				case "key":
					Input.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Wait(HoldSeconds);
					return "";
				case "tilt":
					Input.Tilt(new Vector3(float.Parse(w[1], c), float.Parse(w[2], c), 0f)); Wait(HoldSeconds);
					return "";
				case "wait":
					Wait(float.Parse(w[1], c));
					return "";
				case "show":
					return Show();
				case "quit":
					Engine.QuitRequested = true;
					return "";
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			return "error: " + e.Message + "\n";
		}
		return "commands: tap X Y | tap NAME | drag X1 Y1 X2 Y2 SECONDS | key Escape | tilt X Y | wait SECONDS | show | quit\n";
	}

	static void Frame()
	{
		if (!Engine.QuitRequested) Engine.Frame();
	}

	static void Wait(float seconds)
	{
		int frames = (int)Math.Round(seconds / Time.frameDelta);
		for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame();
	}

	/// <summary>The centre of the visible GUI element with this object name, touchable ones first.</summary>
	static Vector3 Find(string name)
	{
		GUIWrapper found = null;
		foreach (GUIWrapper g in Engine.All<GUIWrapper>())
			if (g.gameObject.name == name && g.Visible && (found == null || g.touchable && !found.touchable)) found = g;
		if (found == null) throw new ArgumentException("no visible GUI element named " + name);
		Rect r = found.ScreenRect;
		return new Vector3(r.x + r.width / 2f, r.y + r.height / 2f, 0f);
	}

	static string TakeLog()
	{
		StringBuilder s = new StringBuilder();
		foreach (string l in Engine.Log) s.Append("  ").Append(l.Replace("\n", "\n    ")).Append('\n');
		Engine.Log.Clear();
		return s.ToString();
	}

	/// <summary>The open scenes, the visible GUI elements, the 3D texts, and the log since the last show.</summary>
	static string Show()
	{
		StringBuilder s = new StringBuilder("scene " + string.Join(" + ", Engine.OpenScenes) + "\n");
		foreach (GUIElement e in Engine.All<GUIElement>())
		{
			if (!e.enabled) continue;
			GUIWrapper g = e.GetComponent<GUIWrapper>();
			GUITexture tex = e as GUITexture;
			GUIText text = e as GUIText;
			Rect r = g != null ? g.ScreenRect : new Rect(e.transform.position.x * Screen.width, e.transform.position.y * Screen.height, 0f, 0f);
			s.Append("  gui ").Append(e.gameObject.name);
			if (text != null) s.Append(" \"").Append(text.text.Replace("\n", " ")).Append('"');
			if (tex != null && tex.texture != null) s.Append(" [").Append(tex.texture.name).Append(']');
			s.Append(" (").Append(r).Append(')');
			if (g != null && g.touchable) s.Append(" touchable");
			s.Append('\n');
		}
		foreach (TextMesh t in Engine.All<TextMesh>())
		{
			Renderer rd = t.renderer;
			if (t.text.Length > 0 && (rd == null || rd.enabled)) s.Append("  text ").Append(t.gameObject.name).Append(": \"").Append(t.text.Replace("\n", " ")).Append("\"\n");
		}
		return s.Append(TakeLog()).ToString();
	}
}
