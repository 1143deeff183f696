/*
 * Checks the menu scene from a fresh start each time, with prefs standing for the saved state. It
 * covers selecting an animal, settings, Escape, the modes and level pages, level tiles,
 * achievements and sound. Assertions read panels, labels, tile sprites, prefs and the plugin lines
 * printed to the harness output. Active, Tile and Go find objects by name among Engine.Objects: Go
 * clicks buttons in order and waits a second after each, and Tile reads a level tile's picture by
 * its index.
 */
using UnityEngine;
using Xunit;

// The home screen, settings, back and quit, modes, levels and achievements.
public class MenuTests
{
	/// <summary>
	/// Harness.Obj gives null for an unknown name, so Active throws rather than returning false.
	/// </summary>
	static bool Active(string name) { return Harness.Obj(name).activeInHierarchy; }

	// The picture of level tile k.
	static string Tile(int k)
	{
		// Matches tiles by their Item_levels index, not by their order in Engine.Objects; returns
		// null when no tile has that index.
		foreach (GameObject go in Engine.Objects)
			if (go.name == "tileLevel(Clone)" && go.GetComponent<Item_levels>().index == k) return go.GetComponent<Item_levels>().image.GetComponent<UISprite>().spriteName;
		return null;
	}

	static void Go(params string[] buttons)
	{
		foreach (string b in buttons)
		{
			// Any reply text from a click fails the assertion at that button, before the
			// one-second wait.
			Assert.Equal("", Harness.Run("click " + b));
			Harness.Run("wait 1");
		}
	}

	[Fact]
	public void HomeOutlinesAndSavesOwnedAnimalsOnly()
	{
		Harness.Home();
		// Without prefs, clicking the lion saves nothing and outlines nothing.
		Harness.Run("click btnSelectLion");
		Assert.False(PlayerPrefs.HasKey("selectedAni"));
		Assert.False(Active("spriteLionStroke"));
		// With itemShop_8 owned, the panda shows and can be chosen: it saves 2 and prints a track
		// line. The elephant isn't shown, and clicking it keeps 2.
		Harness.Home("itemShop_8=1", "selectedAni=1");
		Assert.True(Active("spritePanda"));
		Assert.False(Active("spriteElephant"));
		Assert.True(Active("spriteLionStroke"));
		Harness.Run("click btnSelectPanda");
		Assert.Equal(2, PlayerPrefs.GetInt("selectedAni"));
		Assert.True(Active("spritePandaStroke"));
		Assert.False(Active("spriteLionStroke"));
		Assert.Contains("plugin: track /selectAni/panda", Harness.Output);
		Harness.Run("click btnSelectElephant");
		Assert.Equal(2, PlayerPrefs.GetInt("selectedAni"));
		Assert.True(Active("spritePandaStroke"));
		Assert.False(Active("spriteElephantStroke"));
	}

	[Fact]
	public void SettingsToggleAndKeepChoicesAndOpenLinks()
	{
		Harness.Home();
		Go("btnSettings");
		UICheckbox music = Harness.Find<UICheckbox>("checkboxMusic");
		Assert.True(music.isChecked);
		// Music starts on. Unchecking it saves 0 and stops the first audio source; SFX is saved as
		// 0 and vibration as 1.
		Harness.Run("click checkboxMusic");
		Assert.False(music.isChecked);
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		Assert.False(SoundManager.Instance.listAudio[0].isPlaying);
		Harness.Run("click checkboxSFX");
		Assert.False(Harness.Find<UICheckbox>("checkboxSFX").isChecked);
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Harness.Run("click checkboxVibrate");
		Assert.True(Harness.Find<UICheckbox>("checkboxVibrate").isChecked);
		Assert.Equal(1, PlayerPrefs.GetInt("vibration"));
		Harness.Run("click checkboxMusic");
		Assert.True(music.isChecked);
		Assert.True(SoundManager.Instance.listAudio[0].isPlaying);
		Go("btnAbout", "btnShare", "btnFeedback", "btnPage", "btnMoreGames");
		string o = Harness.Output;
		Assert.Contains("plugin: about animals Version 1.0.1", o);
		Assert.Contains("V1.0.1 2013-06-27", o);
		// The first share line must hold the app name with no leftover % placeholder.
		string share = o.Substring(o.IndexOf("plugin: share")).Split('\n')[0];
		Assert.Contains(BaseTextManager.GetText("app_name"), share);
		Assert.DoesNotContain("%", share);
		Assert.Contains("open URL https://docs.google.com/", o);
		Assert.Contains("open URL https://www.facebook.com/", o);
		Assert.Contains("plugin: showMoreGames", o);
		// Kept: the next start shows the saved choices.
		Harness.Home("music=1", "sound=0", "vibration=1");
		Assert.False(Harness.Find<UICheckbox>("checkboxSFX").isChecked);
		Assert.True(Harness.Find<UICheckbox>("checkboxVibrate").isChecked);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void EscapeAsksToQuitOnHomeAndGoesBackElsewhere()
	{
		Harness.Home("lvl_0_0=1");
		// On home, Escape asks to quit, No closes the dialog, and Escape twice opens and closes it
		// again.
		Harness.Run("key Escape");
		Harness.Run("wait 0.5");
		Assert.True(Active("panelDIALOG"));
		Assert.Equal(BaseTextManager.GetText("quit"), Harness.Label("text"));
		Assert.Contains("[btnYes: Yes] [btnNo: No]", Harness.Screen);
		Harness.Run("click btnNo");
		Harness.Run("wait 0.5");
		Assert.False(Active("panelDIALOG"));
		Harness.Run("key Escape");
		Harness.Run("wait 0.5");
		Harness.Run("key Escape");
		Harness.Run("wait 0.5");
		Assert.False(Active("panelDIALOG"));
		Assert.True(Active("panelHOME"));
		// From levels, Escape steps back to modes, then to home. Quitting happens only through
		// Yes, which sets Engine.quit.
		Go("btnPlay", "btnLevels");
		Harness.Run("key Escape");
		Harness.Run("wait 1");
		Assert.True(Active("panelMODES"));
		Harness.Run("key Escape");
		Harness.Run("wait 1");
		Assert.True(Active("panelHOME"));
		Assert.False(Engine.quit);
		Harness.Run("key Escape");
		Harness.Run("wait 0.5");
		Harness.Run("click btnYes");
		Assert.True(Engine.quit);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void ModesShowBestDistanceLockSurvivalAndStartNewPlayersInLevelOne()
	{
		Harness.Home();
		// With no record, Play goes straight to loading with world 0, level 0 and loadScene 0.
		Harness.Run("click btnPlay");
		Harness.Run("wait 0.5");
		Assert.Equal("scene_loading", Application.loadedLevelName);
		Assert.Equal(0, VarsManager2.Instance.level);
		Assert.Equal(0, VarsManager2.Instance.world);
		Assert.Equal(0, VarsManager2.Instance.loadScene);
		Harness.Until("scene_jeu2");
		// With only level 1-1 done, the modes panel shows "---", hides survival and shows the
		// unlock hint.
		Harness.Home("lvl_0_0=2");
		Go("btnPlay");
		Assert.True(Active("panelMODES"));
		Assert.Equal("---", Harness.Label("labelBestSurvial"));
		Assert.DoesNotContain("[btnSurvival", Harness.Screen);
		Assert.True(Active("labelInfoUnlock"));
		// Completing the 20th level unlocks survival and shows the stored best. Survival then
		// loads with level -1.
		Harness.Home("lvl_0_0=2", "lvl_0_19=1");
		PlayerPrefs.SetFloat("bestDistance", 152.5f);
		Go("btnPlay");
		Assert.Equal("152.5", Harness.Label("labelBestSurvial"));
		Assert.False(Active("labelInfoUnlock"));
		Harness.Run("click btnSurvival");
		Harness.Run("wait 0.5");
		Assert.Equal("scene_loading", Application.loadedLevelName);
		Assert.Equal(-1, VarsManager2.Instance.level);
		Assert.Equal(0, VarsManager2.Instance.loadScene);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void LevelPagesTurnAreRememberedAndATileStartsItsLevel()
	{
		// lastWorldPlay 1 opens World 2, and the star count covers that world only: 2/60 from
		// lvl_1_0.
		Harness.Home("lvl_0_0=3", "lvl_0_19=1", "lvl_1_0=2", "lastWorldPlay=1");
		Go("btnPlay", "btnLevels");
		Assert.Equal("World 2", Harness.Label("labelWorld"));
		Assert.Equal("2/60", Harness.Label("labelNbEtoile"));
		Assert.Contains("[leftWorld] [rightWorld]", Harness.Screen);
		Go("leftWorld");
		Assert.Equal("World 1", Harness.Label("labelWorld"));
		// Turning a page saves its zero-based index: World 1 saves 0, and World 9 saves 8. The
		// arrows disappear at the first and last worlds.
		Assert.Equal(0, PlayerPrefs.GetInt("lastWorldPlay"));
		Assert.DoesNotContain("[leftWorld]", Harness.Screen);
		for (int i = 0; i < 9; i++) Harness.Run("click rightWorld");
		Assert.Equal("World 10", Harness.Label("labelWorld"));
		Assert.DoesNotContain("[rightWorld]", Harness.Screen);
		Go("leftWorld");
		Assert.Equal(8, PlayerPrefs.GetInt("lastWorldPlay"));
		// Seven lefts from index 8 reach World 2, so tile index 1 starts world 1, level 1, both
		// zero-based.
		for (int i = 0; i < 7; i++) Harness.Run("click leftWorld");
		Harness.Click("tileLevel(Clone)", t => t.GetComponent<Item_levels>().index == 1);
		Harness.Run("wait 0.5");
		Assert.Equal("scene_loading", Application.loadedLevelName);
		Assert.Equal(1, VarsManager2.Instance.level);
		Assert.Equal(1, VarsManager2.Instance.world);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void LevelTilesAreLockedOpenSkippedOrStarredAndStarsAddUp()
	{
		// Stars add 3 + 0 + 2 + 1 = 6. Tile 3 shows unlocked with skipped03, tiles 4 and 6 show
		// zero stars, tile 7 is locked, and tiles up to 7 can be clicked.
		Harness.Home("lvl_0_0=3", "lvl_0_1=0", "lvl_0_2=2", "skipped03=1", "lvl_0_5=1");
		Go("btnPlay", "btnLevels");
		Assert.Equal("vignette_finished_3", Tile(0));
		Assert.Equal("vignette_finished_0", Tile(1));
		Assert.Equal("vignette_unlocked", Tile(3));
		Assert.Equal("vignette_finished_0", Tile(4));
		Assert.Equal("vignette_finished_1", Tile(5));
		Assert.Equal("vignette_finished_0", Tile(6));
		Assert.Equal("vignette_locked", Tile(7));
		Assert.Equal("6/60", Harness.Label("labelNbEtoile"));
		Assert.Contains("[tileLevel(Clone): 7]", Harness.Screen);
		Assert.DoesNotContain("[tileLevel(Clone): 8]", Harness.Screen);
		// A world opens once the previous world's 20th level is done or skipped.
		Go("rightWorld");
		Assert.Equal("vignette_locked", Tile(0));
		// skipped019 opens World 2's first tile even though no stars are held there.
		Harness.Home("lvl_0_0=0", "skipped019=1", "lastWorldPlay=1");
		Go("btnPlay", "btnLevels");
		Assert.Equal("vignette_finished_0", Tile(0));
		Assert.Equal("0/60", Harness.Label("labelNbEtoile"));
	}

	[Fact]
	public void AchievementsScreenMarksEarnedTilesCountsAndSendsThem()
	{
		// Earned achievements are submitted at start. The screen shows 40 tiles, with the 2 earned
		// ones at full alpha, and achiev40 isn't granted.
		Harness.Home("achiev1=1", "achiev5=1");
		Assert.Contains("submitAchievement com.renrivan.game.Animals.achiev5", Harness.Output);
		Assert.DoesNotContain("Animals.achiev6\n", Harness.Output);
		Go("btnAchievements");
		Assert.Equal("2/40", Harness.Label("labelNbAchiev"));
		int shown = 0, marked = 0;
		foreach (GameObject go in Engine.Objects)
			if (go.name == "tileAchiev(Clone)" && go.activeInHierarchy)
			{
				Item_achiev a = go.GetComponent<Item_achiev>();
				shown++;
				if (a.spriteOk.GetComponent<UISprite>().alpha == 1) marked++;
			}
		Assert.Equal(40, shown);
		Assert.Equal(2, marked);
		Assert.Contains("titre: " + BaseTextManager.GetText("achievTitle5"), Harness.Screen);
		Assert.False(PlayerPrefs.HasKey("achiev40"));
	}

	[Fact]
	public void AchievementFortyComesOnlyWithAllOthers()
	{
		var prefs = new string[39];
		for (int i = 1; i <= 39; i++) prefs[i - 1] = "achiev" + i + "=1";
		Harness.Home(prefs);
		Assert.False(Active("spriteMedailleLeft"));
		Go("btnAchievements");
		// Opening the screen with all 39 others grants achiev40 with its popup, and the side medal
		// shows after returning.
		Assert.Equal("40/40", Harness.Label("labelNbAchiev"));
		Assert.True(PlayerPrefs.HasKey("achiev40"));
		Assert.Equal(BaseTextManager.GetText("achievTitle40"), Harness.Label("achievText"));
		Go("btnRetourAchiev");
		Assert.True(Active("spriteMedailleLeft"));
		// Index 20 holds achiev21, so swapping it for achiev40=0 gives 39/40 with no popup.
		prefs[20] = "achiev40=0";
		Harness.Home(prefs);
		Go("btnAchievements");
		Assert.Equal("39/40", Harness.Label("labelNbAchiev"));
		Assert.False(Harness.Obj("panelAchiev").active);
	}

	[Fact]
	public void AchievementPopupSlidesInStacksTitlesAndGrantsOnce()
	{
		// The launch count brings achievement 27's popup at start, fully slid in at offset 0.
		// Opening the levels stacks achievement 1's title under it.
		Harness.Home("nbrLaunch=9", "lvl_0_0=1", "lvl_0_19=1");
		UIAnchor anchor = Harness.Find<UIAnchor>("panelAchiev");
		Assert.True(anchor.gameObject.active);
		Assert.Equal(0, anchor.relativeOffset.x);
		Assert.Equal(BaseTextManager.GetText("achievTitle27"), Harness.Label("achievText"));
		Go("btnPlay", "btnLevels");
		Assert.Equal(BaseTextManager.GetText("achievTitle27") + "\n" + BaseTextManager.GetText("achievTitle1"), Harness.Label("achievText"));
		// After 4 s the popup hides at -0.5, a later visit adds nothing, and achievement 1 is
		// tracked once.
		Harness.Run("wait 4");
		Assert.False(anchor.gameObject.active);
		Assert.Equal(-0.5f, anchor.relativeOffset.x);
		Harness.Run("key Escape");
		Harness.Run("wait 1");
		Go("btnLevels");
		Assert.False(anchor.gameObject.active);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Harness.Output, "track /achiev/1\n"));
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void SoundCrossFadesAndFollowsTheSettings()
	{
		Harness.Home("vibration=1");
		SoundManager sm = SoundManager.Instance;
		sm.playFade2Music(SoundType.Music2);
		// Midway through the fade the second source is near half volume, and the two volumes
		// always sum to 1. A second later Music2 plays alone on source 0 at full volume.
		Harness.Run("wait 0.75");
		Assert.InRange(sm.listAudio[1].volume, 0.4f, 0.6f);
		Assert.Equal(1, sm.listAudio[0].volume + sm.listAudio[1].volume, 3);
		Harness.Run("wait 1");
		Assert.Equal("Music2", sm.listAudio[0].clip.name);
		Assert.Equal(1, sm.listAudio[0].volume);
		Assert.True(sm.listAudio[0].isPlaying);
		Assert.False(sm.listAudio[1].isPlaying);
		sm.vibrate();
		Assert.Contains("vibrate\n", Harness.Output);
		Harness.Sounds();
		Go("btnSettings");
		Assert.Equal("Bouton", Harness.Sounds());
		// With every setting off, the link click makes no sound, music stays stopped even when
		// asked to play, and vibrate prints nothing.
		Harness.Run("click checkboxSFX");
		Harness.Run("click checkboxVibrate");
		Harness.Run("click checkboxMusic");
		Harness.Run("click btnMoreGames");
		Assert.Equal("", Harness.Sounds());
		Assert.False(sm.listAudio[0].isPlaying);
		sm.playMusic(SoundType.Music);
		Assert.False(sm.listAudio[0].isPlaying);
		int before = Harness.Output.Length;
		sm.vibrate();
		Assert.DoesNotContain("vibrate", Harness.Output.Substring(before));
	}
}
