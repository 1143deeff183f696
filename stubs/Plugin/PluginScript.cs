// Stand-in for the vendor's mobile-services plugin: analytics, ads, sharing and game services print a line; sign-in, the cloud file's state and the app of the day reach the scene's handler; billing is never paid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using AndroidPlugin.Inapp;
using UnityEngine;

public class PluginScript : MonoBehaviour
{
	static PluginScript instance;
	public static PluginScript Instance { get { return instance; } }

	public bool pub = true;
	public string minipage = "";
	public string googlshare = "";
	public List<PluginProps.Achievement> listAchievements = new List<PluginProps.Achievement>();
	public List<PluginProps.Leaderboard> listLeaderboards = new List<PluginProps.Leaderboard>();

	public event Action<string> CloudChange;
	public event Action CloudFinish;
	public event Action<bool, PluginProps.InAppType, string> InAppTransaction;

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	// As on a device once the plugin has started: sign-in succeeds, and the app of the day named by PLUGINAPPOFTHEDAY (if any) is ready.
	void Start()
	{
		EventHandler handler = FindHandler();
		if (handler == null) return;
		handler.GameServices_onSignInSucceeded();
		string app = Environment.GetEnvironmentVariable("PLUGINAPPOFTHEDAY");
		if (!string.IsNullOrEmpty(app)) handler.Mmusia_AppOfTheDayReady(app);
	}

	static void Print(string name, params object[] args)
	{
		Console.WriteLine("plugin: " + name + (args.Length > 0 ? " " + string.Join(" ", args) : ""));
	}

	public void track(string path) { Print("track", path); }
	public void showPub(int id, int x, int y) { Print("showPub", id, x, y); }
	public void hidePub(int id) { Print("hidePub", id); }
	public void share(string text, string subject, string title, string link) { Print("share", text, subject, title, link); }
	public void rate() { Print("rate"); }
	public void showMoreGames() { Print("showMoreGames"); }
	public void showPromo() { Print("showPromo"); }
	public void showLeaderboardAchievements() { Print("showLeaderboardAchievements"); }
	public void submitScore(string id, int score) { Print("submitScore", id, score); }
	public void submitAchievement(string id) { Print("submitAchievement", id); }

	static string CloudPath { get { return Environment.GetEnvironmentVariable("PLUGINCLOUD") ?? "cloud.txt"; } }

	static Dictionary<string, int> ReadCloud()
	{
		var values = new Dictionary<string, int>();
		if (File.Exists(CloudPath)) ReadPairs(File.ReadAllText(CloudPath), values);
		return values;
	}

	static void ReadPairs(string text, Dictionary<string, int> values)
	{
		foreach (string line in text.Split('\n', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] parts = line.Trim().Split('/');
			if (parts.Length == 2 && int.TryParse(parts[1], out int v)) values[parts[0]] = v;
		}
	}

	public void saveIntForCloudIOS(string key, int value)
	{
		Dictionary<string, int> values = ReadCloud();
		values[key] = value;
		var text = new StringBuilder();
		foreach (var pair in values) text.Append(pair.Key + "/" + pair.Value + "\n");
		File.WriteAllText(CloudPath, text.ToString());
	}

	// The cloud file's text reaches the scene's handler as the loaded state.
	public void initCloud()
	{
		EventHandler handler = FindHandler();
		if (handler != null) handler.GameServices_onStateLoaded(0, 0, File.Exists(CloudPath) ? File.ReadAllBytes(CloudPath) : new byte[0]);
	}

	public void DataCloud(byte[] data)
	{
		var values = new Dictionary<string, int>();
		if (data != null) ReadPairs(Encoding.UTF8.GetString(data), values);
		Send(values);
	}

	void Send(Dictionary<string, int> values)
	{
		foreach (var pair in values)
			if (CloudChange != null) CloudChange(pair.Key + "/" + pair.Value);
		if (CloudFinish != null) CloudFinish();
	}

	// The store never takes payment: the scene's handler hears of a purchase that failed.
	public void showBuyFeature(string productId, string title, string description, string label)
	{
		Print("showBuyFeature", productId);
		EventHandler handler = FindHandler();
		if (handler != null) handler.Inapp_onPurchase(new PurchaseDetails { productId = productId, purchaseState = "1" });
	}

	public void restorePurchases()
	{
		Print("restorePurchases");
		EventHandler handler = FindHandler();
		if (handler != null) handler.Inapp_onPurchaseDetails(new List<PurchaseDetails>());
	}

	public void transaction(bool restored, PluginProps.InAppType type, string identifier)
	{
		if (InAppTransaction != null) InAppTransaction(type == PluginProps.InAppType.InAppBuyed, type, identifier);
	}

	static EventHandler FindHandler()
	{
		foreach (GameObject go in Engine.Objects)
			if (go.GetComponent<EventHandler>() is EventHandler h) return h;
		return null;
	}
}
