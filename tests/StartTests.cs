/*
 * Starts the game from scene_loading with seeded preferences and checks launch counting, the
 * achievements granted on start, the fade into scene_menu and the loading screen's tip, dots,
 * animal and fonts. It also checks the cloud save merge and the plugin callbacks. Harness.Cloud
 * sets what the cloud holds before the start merges it, and Harness.Until runs until the named
 * scene is loaded. Plugin calls appear in Harness.Output as "plugin: ..." lines, which the tests
 * search.
 */
using System.Collections.Generic;
using System.Text;
using AndroidPlugin.Inapp;
using UnityEngine;
using Xunit;

// The start, the loading screen, the cloud save and the plugin's callbacks.
public class StartTests
{
	/// <summary>
	/// The x component of an object's local scale, used to follow the title letters as they grow
	/// in.
	/// </summary>
	static float Scale(string name) { return Harness.Obj(name).transform.localScale.x; }

	[Fact]
	public void StartCountsTheLaunchReappliesPacksAndFadesHomeIn()
	{
		// A launch count of 9 becomes 10 on this start, with item 19 already owned.
		Harness.Start("scene_loading", "nbrLaunch=9", "itemShop_19=1");
		Assert.Equal("scene_loading", Application.loadedLevelName);
		Harness.Until("scene_menu");
		// At 0.03 s into the menu the fade is mostly opaque and letter S is unscaled. After 2 s
		// the fade is gone and the letters reach scale 90.
		Harness.Run("wait 0.03");
		Assert.True(Harness.Find<UISprite>("spriteFade").alpha > 0.5f);
		Assert.Equal(0, Scale("spriteLetterS"));
		Harness.Run("wait 2");
		Assert.True(Harness.Find<UISprite>("spriteFade").alpha <= 0);
		Assert.Equal(90, Scale("spriteLetterA"));
		Assert.Equal(90, Scale("spriteLetterS"));
		Assert.Contains("[btnPlay: Play]", Harness.Screen);
		// Reaching ten launches submits achievement 27 to the plugin and also records it locally.
		Assert.Equal(10, PlayerPrefs.GetInt("nbrLaunch"));
		Assert.Contains("submitAchievement com.renrivan.game.Animals.achiev27", Harness.Output);
		Assert.True(PlayerPrefs.HasKey("achiev27"));
		// Owning item 19 makes the start grant these achievements and clear pub again.
		foreach (string key in new[] { "achiev2", "achiev4", "achiev11", "achiev15", "achiev46" })
			Assert.True(PlayerPrefs.HasKey(key), key);
		Assert.False(PluginScript.Instance.pub);
		Assert.Contains("plugin: showPromo", Harness.Output);
		AudioSource music = SoundManager.Instance.listAudio[0];
		Assert.Equal("Music", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void LoadingShowsTipDotsAnimalAndFontsThenTheAskedScene()
	{
		Harness.Start("scene_loading", "selectedAni=3");
		Harness.Run("wait 0.03");
		// The tip is a real text, not a raw "tips" key, and is longer than 20 characters.
		string tip = Harness.Label("labelTips");
		Assert.DoesNotContain("tips", tip);
		Assert.True(tip.Length > 20);
		Assert.Equal("Loading...", Harness.Label("labelLoading"));
		// The dots cycle every 0.33 s and wrap after three: "Loading..." then "Loading" then
		// "Loading.".
		Harness.Run("wait 0.33");
		Assert.Equal("Loading", Harness.Label("labelLoading"));
		Harness.Run("wait 0.33");
		Assert.Equal("Loading.", Harness.Label("labelLoading"));
		// With selectedAni 3 the elephant sits at y 95 and the lion is moved to −1000.
		Assert.Equal(95, Harness.Obj("spriteElephant").transform.localPosition.y);
		Assert.Equal(-1000, Harness.Obj("spriteLion").transform.localPosition.y);
		// Under English, the main and title fonts point at their Latin replacements.
		Assert.Same(Harness.Find<UIFont>("fontMainLatin"), Harness.Find<UIFont>("fontMain").replacement);
		Assert.Same(Harness.Find<UIFont>("fontTitleLatin"), Harness.Find<UIFont>("fontTitle").replacement);
		Harness.Until("scene_menu");
		// Back from a game: the loading screen asked for the menu, which reopens without counting a launch.
		VarsManager2.Instance.loadScene = 1;
		// With loadScene 1 the loading screen opens scene_menu between 0.5 s and 1.5 s later.
		// nbrLaunch stays at 1 from the first start.
		Application.LoadLevel("scene_loading");
		Harness.Run("wait 0.5");
		Assert.Equal("scene_loading", Application.loadedLevelName);
		Harness.Run("wait 1");
		Assert.Equal("scene_menu", Application.loadedLevelName);
		Harness.Run("wait 0.5");
		Assert.Contains("[btnPlay: Play]", Harness.Screen);
		Assert.Equal(1, PlayerPrefs.GetInt("nbrLaunch"));
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void CloudGivesProgressBackOnAFreshInstall()
	{
		Harness.Start("scene_loading");
		// Nothing is saved locally, so after the merge every cloud key is copied into PlayerPrefs.
		Harness.Cloud("laTune/500", "lvl_0_0/3", "lvl_0_1/2", "itemShop_8/1", "achiev5/1");
		Harness.Run("wait 2");
		Assert.Equal(500, PlayerPrefs.GetInt("laTune"));
		Assert.Equal(3, PlayerPrefs.GetInt("lvl_0_0"));
		Assert.Equal(1, PlayerPrefs.GetInt("itemShop_8"));
		Assert.True(PlayerPrefs.HasKey("achiev5"));
		Assert.True(Harness.Obj("spritePanda").activeInHierarchy);
		Harness.Run("click btnPlay");
		Harness.Run("wait 1");
		Harness.Run("click btnLevels");
		Harness.Run("wait 1");
		// The star total is 3 + 2 from the two level keys.
		Assert.Equal("5/60", Harness.Label("labelNbEtoile"));
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void CloudMergeKeepsTheHigherValueAndPushesHigherLocalValuesBack()
	{
		// For each key the higher value wins: laTune keeps its local 900 over 500, lvl_0_0 takes 3
		// from the cloud, and achiev5 keeps 1 over 0.
		Harness.Start("scene_loading", "laTune=900", "bestSurvival=7", "lvl_0_0=1", "achiev5=1");
		Harness.Cloud("laTune/500", "lvl_0_0/3", "achiev5/0");
		Harness.Run("wait 2");
		Assert.Equal(900, PlayerPrefs.GetInt("laTune"));
		Assert.Equal(3, PlayerPrefs.GetInt("lvl_0_0"));
		Assert.Equal(1, PlayerPrefs.GetInt("achiev5"));
		// Keys where the local value won, or that the cloud lacked such as bestSurvival, are
		// written back to the cloud text as key/value lines.
		Assert.Contains("laTune/900\n", Harness.CloudText);
		Assert.Contains("achiev5/1\n", Harness.CloudText);
		Assert.Contains("bestSurvival/7\n", Harness.CloudText);
		// Nothing higher locally: nothing is pushed back.
		Harness.Start("scene_loading", "laTune=500", "bestSurvival=7");
		Harness.Cloud("laTune/500");
		Harness.Run("wait 2");
		// bestSurvival is absent from the cloud in both runs, but here it is not written, since
		// laTune ties at 500 instead of being higher locally.
		Assert.DoesNotContain("bestSurvival", Harness.CloudText);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void PluginCallbacksReachCloudShopAndAppOfTheDay()
	{
		// Gives the plugin the app id that appOfTheDay sends. It is cleared after the wait so that
		// it does not reach other tests.
		System.Environment.SetEnvironmentVariable("PLUGINAPPOFTHEDAY", "app42");
		Harness.Start("scene_loading");
		Harness.Cloud("laTune/700", "lvl_0_0/2");
		Harness.Until("scene_menu");
		int loaded = 0;
		// The handler is added only after the menu loads, so it counts just the loads that finish
		// during the next wait.
		PluginScript.Instance.CloudFinish += () => loaded++;
		Harness.Run("wait 2");
		System.Environment.SetEnvironmentVariable("PLUGINAPPOFTHEDAY", null);
		// Once by the save manager, once by the plugin's sign-in.
		Assert.Equal(2, loaded);
		Assert.Equal(700, PlayerPrefs.GetInt("laTune"));
		Assert.Equal(2, PlayerPrefs.GetInt("lvl_0_0"));
		Assert.Equal("2/60", Harness.Label("labelNbEtoile"));
		var seen = new List<string>();
		// Records each transaction as success, type and product id.
		PluginScript.Instance.InAppTransaction += (buy, type, id) => seen.Add(buy + " " + type + " " + id);
		// With no callback, showBuyFeature reports a failure for p1 at once, before the p2
		// callback is sent.
		PluginScript.Instance.showBuyFeature("p1", "", "", "");
		Harness.Find<MyEventHandler>("plugin").Inapp_onPurchaseDetails(new List<PurchaseDetails> { new PurchaseDetails { productId = "p2", purchaseState = "0" } });
		Assert.Equal(new[] { "False InAppFailed p1", "True InAppBuyed p2" }, seen);
		// Each click sends one appOfTheDay call carrying the id. The split count minus one gives
		// the number of occurrences, 2.
		Harness.Run("click btnAppOfTheDayAndroid");
		Harness.Run("click btnAppOfTheDayAndroid");
		Assert.Equal(2, Harness.Output.Split("plugin: appOfTheDay app42\n").Length - 1);
		Assert.Equal(0, Debug.errorCount);
	}
}
