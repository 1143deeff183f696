// The start: plays the engine's part, loading a scene, stepping frames of 1/30 s and reading typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.Register();
		Engine.LoadScene(args.Length > 0 ? args[0] : "scene_loading");
		Console.Write(Show());
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			string answer = Execute(line);
			if (answer != "") Console.WriteLine(answer);
			if (Engine.quit) break;
			Console.Write(Show());
		}
		return 0;
	}

	static int Frames(string seconds)
	{
		return Math.Max(1, (int)Math.Round(float.Parse(seconds, CultureInfo.InvariantCulture) * 30));
	}

	static void Run(int frames)
	{
		for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame();
	}

	// Runs one typed command; returns what it has to say beside the screen (an error or a field's value).
	public static string Execute(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		switch (w[0])
		{
			case "wait":
				Run(Frames(w[1]));
				return "";
			case "click":
				GameObject button = Clickable(w[1], w.Length > 2 ? int.Parse(w[2]) : 1);
				if (button == null) return "no clickable " + w[1];
				button.SendMessage("OnClick");
				// The click belongs to a frame: what it destroyed is gone before the next one.
				Engine.EndOfFrame();
				Run(1);
				return "";
			case "key":
				Input.keysDown.Add(Enum.Parse<KeyCode>(w[1]));
				Run(1);
				Input.keysDown.Clear();
				return "";
			case "hold":
				Input.axes[w[1]] = 1;
				Run(Frames(w[2]));
				Input.axes.Clear();
				return "";
			case "touch":
				Input.touch = new Touch { position = new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture)) };
				Run(w.Length > 3 ? Frames(w[3]) : 1);
				Input.touch = null;
				return "";
			case "pause":
				Engine.Pause(true);
				Run(1);
				return "";
			case "get":
			case "set":
				return Field(w);
			case "show":
				return "";
			default:
				return "unknown command " + w[0];
		}
	}

	static bool IsClickable(GameObject go)
	{
		Collider c = go.GetComponent<Collider>();
		return go.activeInHierarchy && c != null && c.enabled;
	}

	public static GameObject Clickable(string name, int k)
	{
		foreach (GameObject go in Engine.Objects)
			if (go.name == name && IsClickable(go) && --k == 0) return go;
		return null;
	}

	static UILabel LabelIn(Transform t)
	{
		UILabel label = t.GetComponent<UILabel>();
		if (label != null && t.gameObject.activeInHierarchy) return label;
		for (int i = 0; i < t.GetChildCount(); i++)
			if ((label = LabelIn(t.GetChild(i))) != null) return label;
		return null;
	}

	// The scene's name, its clickable objects with the text of a label inside, and every active label.
	public static string Show()
	{
		var s = new StringBuilder();
		s.Append("== " + Application.loadedLevelName + "\n");
		s.Append("buttons:");
		foreach (GameObject go in Engine.Objects)
		{
			if (!IsClickable(go)) continue;
			UILabel label = LabelIn(go.transform);
			s.Append(" [" + go.name + (label != null && label.text != "" ? ": " + label.text.Replace("\n", " ") : "") + "]");
		}
		s.Append("\n");
		foreach (GameObject go in Engine.Objects)
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && go.activeInHierarchy) s.Append(go.name + ": " + label.text.Replace("\n", " ") + "\n");
		}
		return s.ToString();
	}

	// get NAME FIELD, set NAME FIELD VALUE: a field of a component on the first object named NAME.
	static string Field(string[] w)
	{
		foreach (GameObject go in Engine.Objects)
		{
			if (go.name != w[1]) continue;
			foreach (Component c in Engine.ComponentsOf(go))
			{
				FieldInfo f = c.GetType().GetField(w[2], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f == null) continue;
				if (w[0] == "get") return w[1] + "." + w[2] + " = " + Format(f.GetValue(c));
				Type t = f.FieldType;
				string text = string.Join(" ", w, 3, w.Length - 3);
				object v = t.IsEnum ? Enum.Parse(t, w[3]) : t == typeof(string) ? text : text.StartsWith("(") ? Vector(text, t) : Convert.ChangeType(w[3], t, CultureInfo.InvariantCulture);
				f.SetValue(c, v);
				return w[1] + "." + w[2] + " = " + Format(v);
			}
		}
		return "no field " + w[2] + " on " + w[1];
	}

	// A vector in the form get prints it: (x, y) or (x, y, z).
	static object Vector(string text, Type t)
	{
		float[] n = Array.ConvertAll(text.Trim('(', ')').Split(','), p => float.Parse(p, CultureInfo.InvariantCulture));
		return t == typeof(Vector2) ? new Vector2(n[0], n[1]) : (object)new Vector3(n[0], n[1], n[2]);
	}

	// Lists item by item; a value that has no text of its own (a Rect, a list's entry) by its public fields.
	static string Format(object v)
	{
		if (v is System.Collections.IEnumerable e && !(v is string))
		{
			var parts = new List<string>();
			foreach (object o in e) parts.Add(Format(o));
			return "[" + string.Join(", ", parts) + "]";
		}
		if (v != null && v.ToString() == v.GetType().ToString())
		{
			var fields = new List<string>();
			foreach (FieldInfo f in v.GetType().GetFields()) fields.Add(f.Name + ": " + Format(f.GetValue(v)));
			return "{" + string.Join(", ", fields) + "}";
		}
		return Convert.ToString(v, CultureInfo.InvariantCulture);
	}
}
