using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a scene afresh, with empty prefs and cloud files, and drives it with the typed commands of the start program.
public static class Harness
{
	static StringWriter output = new StringWriter();

	// Clears everything, writes the given prefs lines ("key=value", ints), then loads the scene.
	public static void Start(string scene, params string[] prefs)
	{
		Engine.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "game-tests");
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(dir, "prefs.txt"));
		Environment.SetEnvironmentVariable("PLUGINCLOUD", Path.Combine(dir, "cloud.txt"));
		File.Delete(Path.Combine(dir, "prefs.txt"));
		File.Delete(Path.Combine(dir, "cloud.txt"));
		PlayerPrefs.Reload();
		foreach (string p in prefs)
		{
			string[] kv = p.Split('=');
			PlayerPrefs.SetInt(kv[0], int.Parse(kv[1]));
		}
		PlayerPrefs.Save();
		VarsManager2.lastPubID = -1;
		UnityEngine.Random.InitState(1);
		Debug.errorCount = 0;
		output = new StringWriter();
		Console.SetOut(output);
		Scenes.Register();
		Engine.LoadScene(scene);
	}

	// Starts at the loading screen and waits until the home screen is up.
	public static void Home(params string[] prefs)
	{
		Start("scene_loading", prefs);
		Run("wait 2");
	}

	// Runs frames until the scene is loaded (at most 10 s).
	public static void Until(string scene)
	{
		for (int i = 0; i < 300 && Application.loadedLevelName != scene; i++) Run("wait 0.03");
		Assert.Equal(scene, Application.loadedLevelName);
	}

	public static string Run(string command)
	{
		return Program.Execute(command);
	}

	public static string Screen { get { return Program.Show(); } }

	// What the program printed since the start (plugin lines, opened URLs, vibrations).
	public static string Output { get { return output.ToString(); } }

	public static T Find<T>(string name) where T : Component
	{
		foreach (GameObject go in Engine.Objects)
			if (go.name == name && go.GetComponent<T>() != null) return go.GetComponent<T>();
		return null;
	}

	public static GameObject Obj(string name)
	{
		foreach (GameObject go in Engine.Objects)
			if (go.name == name) return go;
		return null;
	}

	// Writes the plugin's cloud file ("key/value" lines); call after Start, before the menu starts.
	public static void Cloud(params string[] lines)
	{
		File.WriteAllText(Environment.GetEnvironmentVariable("PLUGINCLOUD"), string.Join("\n", lines) + "\n");
	}

	public static string CloudText { get { string p = Environment.GetEnvironmentVariable("PLUGINCLOUD"); return File.Exists(p) ? File.ReadAllText(p) : ""; } }

	// The typed "click NAME K" on the clickable NAME that matches.
	public static string Click(string name, Func<GameObject, bool> which)
	{
		for (int k = 1; Program.Clickable(name, k) is GameObject go; k++)
			if (which(go)) return Run("click " + name + " " + k);
		return "no clickable " + name;
	}

	// The buy button of shop item id.
	public static string Buy(int id)
	{
		return Click("boutonBuy", b => b.transform.parent.GetComponent<Item_shop>().id == id);
	}

	public static Item_shop ShopItem(int id)
	{
		foreach (GameObject go in Engine.Objects)
			if (go.GetComponent<Item_shop>() is Item_shop it && go.name == "tileShop(Clone)" && it.id == id) return it;
		return null;
	}

	// The effects played since the last call (clip names), clearing the effect sources.
	public static string Sounds()
	{
		var names = new System.Collections.Generic.List<string>();
		foreach (AudioSource a in SoundManager.Instance.effect)
		{
			if (a.clip != null) names.Add(a.clip.name);
			a.clip = null;
		}
		return string.Join(" ", names);
	}

	public static string Label(string name)
	{
		UILabel l = Find<UILabel>(name);
		return l == null ? null : l.text;
	}
}
