// Stand-in for the vendor's mobile-services plugin: its event handler, purchase details, settings types, about page and app of the day.
using System;
using System.Collections.Generic;
using AndroidPlugin.Inapp;
using UnityEngine;

// The plugin's callbacks, overridden by the game's handler. It lives in the global namespace, as
// the game's handler imports System too and its EventHandler would clash with one in AndroidPlugin.
public class EventHandler : MonoBehaviour
{
	public virtual void Mmusia_AppOfTheDayReady(string key) { }
	public virtual void GameServices_onSignInSucceeded() { }
	public virtual void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data) { }
	public virtual void Inapp_onPurchaseDetails(List<PurchaseDetails> data) { }
	public virtual void Inapp_onPurchase(PurchaseDetails data) { }
}

public class PluginProps
{
	public enum InAppType { InAppBuyed, InAppFailed }

	[Serializable]
	public class Achievement
	{
		public string idAndroid, idIOS, name, description, iosReferenceName, iosBeforeEarn, iosAfterEarn;
		public int points, maximum;
	}

	[Serializable]
	public class Leaderboard
	{
		public string idAndroid, idIOS, name, description;
		public bool ascending;
	}
}

public class AppOfTheDayU5 : MonoBehaviour
{
	static AppOfTheDayU5 instance;
	public static AppOfTheDayU5 Instance { get { return instance; } }
	string key;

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

	public void AppOfTheDayReady(string key) { this.key = key; }

	public void Clicked() { Console.WriteLine("plugin: appOfTheDay " + key); }
}

namespace AndroidPlugin
{
	public static class Zalrivia
	{
		public static void showAbout(string app, string text) { Console.WriteLine("plugin: about " + app + " " + text); }
	}
}

namespace AndroidPlugin.Inapp
{
	public class PurchaseDetails
	{
		public string productId;
		public string purchaseState;
	}
}
