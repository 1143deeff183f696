/*
 * Drives the game scene with the harness's typed commands, the way the menu and a player would.
 * GamePlay supplies the player's steps: entering a level with chosen prefs, keeping the paddle
 * under a jumping animal frame by frame, spawning pick-ups on an animal, jumping the scroll to the
 * level's end and losing on purpose. Every GameTests fact begins with a fresh start through
 * Harness.Home, either directly or through Enter. It then checks GameManager fields, labels, prefs
 * and printed plugin lines. The loops treat one step as a thirtieth of a second, so a timeout of N
 * seconds allows N * 30 frames.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Reaches the game scene as the menu does and plays it with the typed commands.
public static class GamePlay
{
	/// <summary>
	/// Returns GameManager.Instance anew on each read instead of keeping a copy, so after a scene
	/// load it gives whatever Instance holds then.
	/// </summary>
	public static GameManager Gm { get { return GameManager.Instance; } }

	// World and level set (level -1: survival), then the loading screen, as the menu does; prefs
	// "key=int", or "key=float" with a dot. Ends past the input lock of the start.
	public static void Enter(int world, int level, params string[] prefs)
	{
		// Integer prefs go through Home, which wipes the prefs file before writing them. Entries
		// with a dot are held back because Home parses every value with int.Parse.
		Harness.Home(prefs.Where(p => !p.Contains('.')).ToArray());
		// Float prefs are written after Home has done its wipe. For example, "bestDistance=2.5"
		// splits into the key bestDistance and 2.5, which is parsed with the invariant culture so
		// the dot reads the same in any locale.
		foreach (string p in prefs.Where(p => p.Contains('.')))
			PlayerPrefs.SetFloat(p.Split('=')[0], float.Parse(p.Split('=')[1], CultureInfo.InvariantCulture));
		VarsManager2.Instance.world = world;
		VarsManager2.Instance.level = level;
		// The modes test checks that Play leaves loadScene at 0, and this copies that state before
		// the loading screen goes on to the game scene.
		VarsManager2.Instance.loadScene = 0;
		Application.LoadLevel("scene_loading");
		Harness.Until("scene_jeu2");
		Harness.Run("wait 1");
	}

	/// <summary>
	/// Reads an instance field by name, public or not, so tests can check state such as score, gold
	/// or itemsBook. A misspelt name makes GetField return null and GetValue throw, and a wrong T
	/// fails the cast.
	/// </summary>
	public static T Get<T>(object o, string field)
	{
		return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
	}

	public static int Status { get { return Gm.getStatus(); } }

	/// <summary>
	/// Rebuilt on each read: only live animals whose status is 1, with null slots in goAnimals
	/// skipped. Two reads in the same test can therefore differ.
	/// </summary>
	public static Animal[] Jumpers { get { return Gm.goAnimals.Where(a => a != null && a.getStatus() == 1).ToArray(); } }

	/// <summary>
	/// Local, not world, position, so the value is relative to the parent; the first test checks
	/// that the lion is moved under panelC.
	/// </summary>
	public static Vector3 Pos(Component c) { return c.transform.localPosition; }

	// The screen pixels of world point x, y.
	public static string Px(float x, float y)
	{
		// Maps world units at 200 pixels each around the point 320, 480. For example, Px(0.2,
		// -1.5) gives "360 180". The invariant culture keeps a dot as the decimal mark.
		return (320 + x * 200).ToString(CultureInfo.InvariantCulture) + " " + (480 + y * 200).ToString(CultureInfo.InvariantCulture);
	}

	// One frame with a finger on the paddle's row under the animal (default: the lowest jumper).
	public static void Guard(Animal a = null)
	{
		// The lowest jumper by local y is the one coming down soonest. Row -1.5 is where every
		// guard touch lands.
		a = a ?? Jumpers.OrderBy(j => Pos(j).y).FirstOrDefault();
		// With no jumper, the frame is a plain 0.03 s wait, so the loops below still move time
		// forward.
		Harness.Run(a == null ? "wait 0.03" : "touch " + Px(Pos(a).x, -1.5f));
	}

	public static bool GuardUntil(float seconds, Func<bool> done, Animal a = null)
	{
		// done is checked before each frame and once more at the end, so the loop stops as soon as
		// it holds. For example, 5 seconds allows 150 guarded frames.
		for (int i = 0; i < seconds * 30 && !done(); i++) Guard(a);
		return done();
	}

	public static bool WaitUntil(float seconds, Func<bool> done)
	{
		// Same counting as GuardUntil but without touches, so the paddle stays where it was left.
		for (int i = 0; i < seconds * 30 && !done(); i++) Harness.Run("wait 0.03");
		return done();
	}

	// A pick-up of the type appears on the animal (default: the first jumper), as a level spawns it; one guarded frame.
	public static void Catch(int type, Animal a = null)
	{
		// Needs at least one jumper when no animal is given.
		a = a ?? Jumpers[0];
		// The item is taken from the level's spawn pool and placed exactly on the animal. The
		// following Guard covers the lowest jumper, which need not be the animal that was
		// targeted.
		Gm.spawnItem.Instantiate().GetComponent<Item>().setType(type, Pos(a).x, Pos(a).y);
		Guard();
	}

	// The scroll at which the level's end is reached: 4 past its last item.
	public static float End
	{
		// Needs a non-empty itemsBook and takes its last entry's y as the level's furthest item.
		get { var book = Get<Utils.ItemLevelParser[]>(Gm, "itemsBook"); return book[book.Length - 1].getPosY() + 4; }
	}

	/// <summary>
	/// Sets scrollYdone straight to End, so the finish comes within a few frames instead of after
	/// flying through the layouts.
	/// </summary>
	public static void ToEnd() { Harness.Run("set gameManager scrollYdone " + End.ToString(CultureInfo.InvariantCulture)); }

	// The paddle moves away from the animals, which fall; waits for the end screen.
	public static void Lose()
	{
		// Moves the paddle to the side with no animals for 0.6 s. If any jumper is left of centre,
		// the paddle goes right; otherwise it goes left.
		Harness.Run(Jumpers.Any(a => Pos(a).x < 0) ? "hold Right 0.6" : "hold Left 0.6");
		// Any status other than GAME or WAITPLAYER counts as the run being over, whether COFFRE,
		// GAMEOVER or RESULT. The callers check which one it is.
		Assert.True(WaitUntil(5, () => Status != Gm.GAME && Status != Gm.WAITPLAYER));
	}

	// Seeds Random so that its next value falls in [lo, hi).
	public static void Seed(double lo, double hi)
	{
		// Tries seeds 1, 2, 3 and so on until System.Random's first draw for that seed lies in the
		// range, then hands that seed to UnityEngine.Random. lo and hi must leave room for a draw
		// in [0, 1), or the search does not stop.
		int s = 1;
		while (new System.Random(s).NextDouble() is double v && (v < lo || v >= hi)) s++;
		UnityEngine.Random.InitState(s);
	}

	/// <summary>
	/// Checks the active flag because picked-up items are deactivated rather than removed, which
	/// the magnet check in the pick-up test relies on.
	/// </summary>
	public static int ActiveItems { get { return Engine.Objects.Count(go => go.name == "prefabPiece(Clone)" && go.active); } }

	/// <summary>
	/// Counts every clone with that name, active or not.
	/// </summary>
	public static int Count(string name) { return Engine.Objects.Count(go => go.name == name); }

	public static bool Lit(GameObject star) { return star.GetComponent<UISprite>().spriteName == "petite_etoile_on"; }

	public static bool Achieved(int n)
	{
		// Both must hold: the pref key exists and the submit line was printed. The trailing
		// newline stops achiev1 from matching the line for achiev12.
		return PlayerPrefs.HasKey("achiev" + n) && Harness.Output.Contains("submitAchievement com.renrivan.game.Animals.achiev" + n + "\n");
	}
}

// The game scene, driven as a player does.
public class GameTests
{
	static GameManager Gm { get { return GameManager.Instance; } }

	/// <summary>
	/// A new player's Play goes straight to level 1-1, which waits for input with the left arrow
	/// shown.
	/// </summary>
	[Fact]
	public void PlayALevelFromTheMenuSteerBounceScrollAndLandAtTheEnd()
	{
		Harness.Home();
		Harness.Run("click btnPlay");
		Harness.Until("scene_jeu2");
		Harness.Run("wait 1");
		Transform paddle = Gm.goPlayer.transform;
		Assert.Equal("1-1", Harness.Label("goTextLevel"));
		Assert.Equal(Gm.WAITPLAYER, GamePlay.Status);
		Assert.True(Gm.flecheG.active);
		// The first layout of level 1-1 (id 1 at y 3.12) is already within reach: 8 coins.
		Assert.Equal("gameManager.levelIndex = 1", Harness.Run("get gameManager levelIndex"));
		Assert.Equal(8, GamePlay.ActiveItems);
		// Holding starts the game and moves the paddle at 3 units per second: 0.2 s left gives
		// -0.6, and 0.1 s right brings it back to -0.3.
		Harness.Run("hold Left 0.2");
		Assert.Equal(-0.6f, paddle.localPosition.x, 3);
		Assert.Equal(Gm.GAME, GamePlay.Status);
		Assert.False(Gm.flecheG.active);
		Harness.Run("hold Right 0.1");
		Assert.Equal(-0.3f, paddle.localPosition.x, 3);
		Harness.Run("wait 0.03");
		// A touch within a unit of the paddle puts it right at the finger's x, 0.2.
		Harness.Run("touch " + GamePlay.Px(0.2f, -1.5f));
		Assert.Equal(0.2f, paddle.localPosition.x, 3);
		Animal lion = GamePlay.Jumpers.Single();
		// Passing scroll 3 brings in the next layout, which raises levelIndex to 2.
		Assert.True(GamePlay.GuardUntil(5, () => Gm.scrollYdone >= 3));
		Assert.Equal("gameManager.levelIndex = 2", Harness.Run("get gameManager levelIndex"));
		// Off the paddle, upwards; then off the right wall.
		Assert.True(GamePlay.GuardUntil(3, () => lion.vel.y > 4.5f));
		Assert.True(lion.transform.parent == Gm.panelC.transform);
		// A touch more than a unit away slides the paddle there.
		Harness.Run("touch " + GamePlay.Px(-1.3f, -1.5f) + " 0.2");
		Assert.Equal(-1.3f, paddle.localPosition.x, 3);
		// The lion is set at the right wall moving right at 1; after one frame its x velocity
		// reads -1.4.
		lion.transform.localPosition = new Vector3(1.3f, GamePlay.Pos(lion).y, 0);
		lion.vel.x = 1;
		GamePlay.Guard();
		Assert.Equal(-1.4f, lion.vel.x, 3);
		// Up to 1200 guarded frames, or 40 s, to reach the win.
		Assert.True(GamePlay.GuardUntil(40, () => GamePlay.Status == Gm.WIN));
		Assert.True(Gm.scrollYdone >= GamePlay.End);
		Transform bar = Harness.Obj("prefabBarreFin(Clone)").transform;
		Assert.True(bar.parent == Gm.panelE.transform);
		// The end bar spans twice limMonde, and the lion rests in status 3 with its local y equal
		// to half its own height.
		Assert.Equal(2 * Gm.limMonde, bar.localScale.x);
		Assert.Equal(3, lion.getStatus());
		Assert.Equal(lion.transform.localScale.y / 2, GamePlay.Pos(lion).y, 3);
		Assert.True(PlayerPrefs.GetInt("nbrRebond") >= 10);
		Assert.Contains("[btnNext: Next]", Harness.Screen);
		// Each fact ends by requiring that nothing was logged as an error.
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void PickUpsPayGoldAndPointsAndBonusesAndHazardsTakeEffect()
	{
		// Enter with a shop item pref, then one guarded frame so a jumper exists before the
		// catches.
		GamePlay.Enter(0, 0, "itemShop_0=2");
		GamePlay.Guard();
		Animal lion = GamePlay.Jumpers.Single();
		// Type 1 adds one gold, which the label shows a frame later; types 2 and 3 add 20 and then
		// 10 points, and a "+20" label appears.
		GamePlay.Catch(1);
		GamePlay.Guard();
		Assert.Equal("1", Harness.Label("labelGold"));
		GamePlay.Catch(2);
		Assert.Equal(20, GamePlay.Get<int>(Gm, "score"));
		Assert.Contains("label: +20", Harness.Screen);
		GamePlay.Catch(3);
		Assert.Equal(30, GamePlay.Get<int>(Gm, "score"));
		// With type 9, a coin placed 1.2 units to the side is drawn in and taken within a second,
		// bringing gold to 2.
		GamePlay.Catch(9);
		Assert.True(lion.isAimant());
		Item coin = Gm.spawnItem.Instantiate().GetComponent<Item>();
		coin.setType(1, GamePlay.Pos(lion).x + 1.2f, GamePlay.Pos(lion).y);
		Assert.True(GamePlay.GuardUntil(1, () => !coin.gameObject.active));
		GamePlay.Guard();
		Assert.Equal("2", Harness.Label("labelGold"));
		GamePlay.Catch(10);
		Assert.True(lion.isShield());
		GamePlay.Guard();
		// The shield effect follows the lion's x.
		Assert.Equal(GamePlay.Pos(lion).x, GamePlay.Pos(Harness.Obj("prefabEffetShield(Clone)").transform).x, 3);
		GamePlay.Catch(14);
		Assert.True(lion.isConfusion());
		Assert.NotNull(Harness.Obj("prefabEffetConfusion(Clone)"));
		GamePlay.Catch(11);
		// Type 11 sets the scroll speed to -5.5.
		Assert.True(Gm.isFusee());
		Assert.Equal(-5.5f, Gm.getDefilSpeed(), 3);
		GamePlay.Catch(12);
		// After type 12, two animals must reach status 2 within 1.2 s.
		Assert.True(GamePlay.GuardUntil(1.2f, () => Gm.goAnimals.Count(a => a != null && a.getStatus() == 2) == 2));
		GamePlay.Catch(13);
		Assert.True(GamePlay.Count("prefabNuage(Clone)") >= 4);
		// Below the paddle, the lion bounces off the layer, which fades away.
		lion.transform.localPosition = new Vector3(GamePlay.Pos(lion).x, -1.95f, 0);
		lion.vel = new Vector2(0, -1);
		// A plain frame with no touch, so only the layer can have turned the lion upward.
		Harness.Run("wait 0.03");
		Assert.True(lion.vel.y > 0);
		Assert.True(GamePlay.GuardUntil(1, () => GamePlay.Count("prefabNuage(Clone)") == 0));
		GamePlay.Catch(15);
		Assert.True(Gm.isTempete());
		// Type 15 needs leaves and spriteBlank2 within half a second.
		Assert.True(GamePlay.GuardUntil(0.5f, () => GamePlay.Count("prefabFeuille(Clone)") > 0 && Gm.spriteBlank2.active));
		GamePlay.Catch(16);
		Assert.Equal(1, GamePlay.Count("prefabPaparazzi(Clone)"));
		// Type 16 adds one photographer, whose flash lights spriteBlank within 1.5 s while the
		// game keeps running.
		Assert.True(GamePlay.GuardUntil(1.5f, () => Gm.spriteBlank.active));
		Assert.Equal(Gm.GAME, GamePlay.Status);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void WinKeepsTheBestStarsAddsGoldPopsStarsAndNextGoesOn()
	{
		// Level 1-1 already holds a three-star record, and laTune starts at 100.
		GamePlay.Enter(0, 0, "lvl_0_0=3", "laTune=100");
		GamePlay.Guard();
		int coins = 0;
		// Coins are caught until the second star lights, capped at 40, so the run ends below the
		// saved three stars.
		while (!GamePlay.Lit(Gm.goStarB) && coins < 40) { GamePlay.Catch(1); coins++; }
		GamePlay.ToEnd();
		Assert.True(GamePlay.GuardUntil(10, () => GamePlay.Status == Gm.WIN));
		// The better old record is kept, and laTune grows by exactly this run's gold, for example
		// 100 + 12 = 112.
		Assert.Equal(3, PlayerPrefs.GetInt("lvl_0_0"));
		Assert.True(GamePlay.Get<int>(Gm, "gold") >= coins);
		Assert.Equal(100 + GamePlay.Get<int>(Gm, "gold"), PlayerPrefs.GetInt("laTune"));
		Assert.True(GamePlay.Achieved(12) && GamePlay.Achieved(13) && !GamePlay.Achieved(14));
		AnimFinManager af = AnimFinManager.Instance;
		// The first star starts at scale 0 and reaches 90 after 2 s; the third star stays hidden.
		Assert.Equal(0, af.spriteEtoileA.transform.localScale.x);
		Harness.Run("wait 2");
		Assert.Equal(90, af.spriteEtoileA.transform.localScale.x);
		Assert.Equal(90, af.spriteEtoileB.transform.localScale.x);
		Assert.False(af.spriteEtoileC.gameObject.active);
		// Next stays in the game scene, shows 1-2 waiting for input and closes the win panel.
		Harness.Run("click btnNext");
		Assert.Equal("1-2", Harness.Label("goTextLevel"));
		Assert.Equal(Gm.WAITPLAYER, GamePlay.Status);
		Assert.False(Gm.panelWIN.active);
		// The 20th level: its first record is kept, and Next goes back to the levels screen.
		GamePlay.Enter(0, 19, "lvl_0_0=1");
		GamePlay.Guard();
		GamePlay.ToEnd();
		Assert.True(GamePlay.GuardUntil(10, () => GamePlay.Status == Gm.WIN));
		Assert.Equal(0, PlayerPrefs.GetInt("lvl_0_19", -1));
		Harness.Run("click btnNext");
		Harness.Until("scene_menu");
		Harness.Run("wait 1");
		Assert.True(Harness.Obj("panelLEVELS").activeInHierarchy);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void GameOverShowsTheChestsTheFirstTimeThenTheGameOverScreen()
	{
		GamePlay.Enter(0, 3);
		GamePlay.Guard();
		GamePlay.Lose();
		// The first loss shows the three chests and no replay button.
		Assert.True(GamePlay.WaitUntil(1, () => GamePlay.Status == Gm.COFFRE));
		Assert.Contains("[coffreA] [coffreB] [coffreC]", Harness.Screen);
		Assert.DoesNotContain("btnOverReplay", Harness.Screen);
		// With the next draw seeded into [0, 0.5), coffreB opens unlocked with a gift and
		// achievement 38, while coffreC then stays locked.
		GamePlay.Seed(0, 0.5);
		Harness.Run("click coffreB");
		Assert.Equal("coffre_unlock", Harness.Obj("coffreB").transform.GetChild(0).GetComponent<UISprite>().spriteName);
		Assert.True(Harness.Obj("labelGift").active);
		Assert.True(GamePlay.Achieved(38));
		Harness.Run("click coffreC");
		Assert.Equal("coffre_lock", Harness.Obj("coffreC").transform.GetChild(0).GetComponent<UISprite>().spriteName);
		Harness.Run("click btnOkCoffre");
		Assert.Equal(Gm.GAMEOVER, GamePlay.Status);
		Assert.Contains("[btnOverReplay: Replay] [btnOverHome: Menu] [btnOverShop: Shop]", Harness.Screen);
		// After OK, coffre3 is stored as 0 and the game-over buttons appear.
		Assert.Equal(0, PlayerPrefs.GetInt("coffre3", -1));
		Harness.Run("click btnOverReplay");
		Assert.Equal(Gm.WAITPLAYER, GamePlay.Status);
		Assert.False(Gm.panelGAMEOVER.active);
		Harness.Run("wait 0.5");
		// The replay restarts in the same scene; this second loss skips the chests.
		GamePlay.Guard();
		GamePlay.Lose();
		Assert.True(GamePlay.WaitUntil(1, () => GamePlay.Status == Gm.GAMEOVER));
		Assert.False(Gm.panelCOFFRE.active);
		Assert.Contains("[btnOverReplay: Replay]", Harness.Screen);
		Harness.Run("click btnOverShop");
		Harness.Until("scene_menu");
		Harness.Run("wait 1");
		Assert.True(Harness.Obj("panelSHOP").activeInHierarchy);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void PauseByButtonEscapeOrBackgroundFreezesAndResumesAndSoundToggles()
	{
		GamePlay.Enter(0, 0);
		// Guarding for 0.3 s with a condition that never holds just lets play get under way. Type
		// 11 then keeps the scroll moving, and isFusee is checked again after all three pauses.
		GamePlay.GuardUntil(0.3f, () => false);
		GamePlay.Catch(11);
		foreach (string pause in new[] { "click goButtonPause", "key Escape", "pause" })
		{
			// Each of three ways of pausing must freeze both the scroll and the jumper's y for a
			// second. Escape resumes with Escape; the others resume with the Resume button.
			Harness.Run(pause);
			Assert.Equal(Gm.PAUSE, GamePlay.Status);
			Assert.Contains("[btnResume: Resume]", Harness.Screen);
			float scroll = Gm.scrollYdone, y = GamePlay.Pos(GamePlay.Jumpers[0]).y;
			Harness.Run("wait 1");
			Assert.Equal(scroll, Gm.scrollYdone);
			Assert.Equal(y, GamePlay.Pos(GamePlay.Jumpers[0]).y);
			Harness.Run(pause == "key Escape" ? "key Escape" : "click btnResume");
			Assert.Equal(Gm.GAME, GamePlay.Status);
			Assert.False(Gm.panelPAUSE.active);
			GamePlay.Guard();
			// One guarded frame after resuming must already move the scroll on.
			Assert.True(Gm.scrollYdone > scroll);
		}
		Assert.True(Gm.isFusee());
		AudioSource music = SoundManager.Instance.listAudio[0];
		Assert.True(music.isPlaying);
		// The button turns off sfxGame and the music together, and switches its sprite.
		Harness.Run("click goButtonSonMusic");
		Assert.False(SaveManager.Instance.sfxGame);
		Assert.Equal("btn_volume_off", Gm.spriteMusicSon.GetComponent<UISprite>().spriteName);
		Assert.False(music.isPlaying);
		// Clears the effect sources first, so the empty result shows the caught coin played
		// nothing.
		Harness.Sounds();
		GamePlay.Catch(1);
		Assert.Equal("", Harness.Sounds());
		Harness.Run("click goButtonSonMusic");
		Assert.True(SaveManager.Instance.sfxGame);
		Assert.Equal("btn_volume_on", Gm.spriteMusicSon.GetComponent<UISprite>().spriteName);
		Assert.True(music.isPlaying);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void RatingIsAskedOnTheFifthRunsResultNoKeepsTheScreenAndYesIsRemembered()
	{
		// A finished 20th level lets survival be entered, as the modes test shows.
		GamePlay.Enter(0, -1, "lvl_0_19=3");
		for (int run = 1; run <= 5; run++)
		{
			GamePlay.Guard();
			GamePlay.Lose();
			Assert.True(GamePlay.WaitUntil(2, () => GamePlay.Status == Gm.RESULT));
			Harness.Run("wait 2.1");
			// The rating dialog appears only 2.1 s after the fifth run's result.
			Assert.Equal(run == 5, Gm.panelDIALOG.active);
			if (run < 5) { Harness.Run("click btnReplaySurvival"); Harness.Run("wait 0.5"); }
		}
		Assert.Contains("[btnYes: Yes] [btnNo: No]", Harness.Screen);
		Harness.Run("click btnNo");
		Harness.Run("wait 0.5");
		Assert.Equal(Gm.RESULT, GamePlay.Status);
		Assert.False(Gm.panelDIALOG.active);
		// With cptAsk4Rate set back to 5, the dialog returns, so Yes can be tested; Yes stores
		// yesAsk4Rate 1.
		Harness.Run("set gameManager cptAsk4Rate 5");
		Harness.Run("wait 0.1");
		Harness.Run("click btnYes");
		Assert.Contains("open URL https://store.example/rate-app", Harness.Output);
		Assert.Equal(1, PlayerPrefs.GetInt("yesAsk4Rate"));
		Harness.Run("wait 0.5");
		Assert.False(Gm.panelDIALOG.active);
		Harness.Run("click btnReplaySurvival");
		// After Yes, even a count of 5 brings no dialog after the next result.
		Harness.Run("set gameManager cptAsk4Rate 5");
		Harness.Run("wait 0.5");
		GamePlay.Guard();
		GamePlay.Lose();
		Harness.Run("wait 4");
		Assert.Equal(Gm.RESULT, GamePlay.Status);
		Assert.False(Gm.panelDIALOG.active);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void SurvivalChainsLevelsPassesTheRecordAndCountsTheResult()
	{
		// The saved best of 2.5 shows in labelBestDist, and a high-score sign hangs on panelB.
		GamePlay.Enter(0, -1, "lvl_0_19=3", "bestDistance=2.5");
		Assert.Equal("", Harness.Label("goTextLevel"));
		Assert.Equal("2.5", Harness.Label("labelBestDist"));
		Assert.Contains(Engine.Objects, go => go.GetComponent<UISprite>() is UISprite s && s.spriteName == "pancarte_high_score" && go.transform.parent == Gm.panelB.transform);
		int level = VarsManager2.Instance.level;
		// Survival picks its own level between 1 and 10.
		Assert.InRange(level, 1, 10);
		Transform cursor = Harness.Obj("prefabCurseur(Clone)").transform;
		float start = cursor.localPosition.y;
		Harness.Sounds();
		Assert.True(GamePlay.GuardUntil(5, () => Gm.distanceSurvival > 2.6f));
		Assert.Contains("Yeah", Harness.Sounds());
		// Passing the 2.6 mark plays "Yeah", and the cursor has risen by 0.96 of the bar's height.
		Assert.Equal(start + 0.96f * Harness.Obj("prefabBarre(Clone)").transform.localScale.y, cursor.localPosition.y, 3);
		Assert.Equal(Gm.distanceSurvival.ToString("0.0", CultureInfo.InvariantCulture), Harness.Label("labelDist"));
		// Past the last item, the next random level comes in and the scroll starts over.
		float dist = Gm.distanceSurvival;
		// Scroll 40 is past the last item. On the next frame another level is chosen, the scroll
		// starts below 1 again, and the distance keeps growing.
		Harness.Run("set gameManager scrollYdone 40");
		GamePlay.Guard();
		Assert.NotEqual(level, VarsManager2.Instance.level);
		Assert.True(Gm.scrollYdone < 1);
		Assert.True(Gm.distanceSurvival > dist);
		GamePlay.Lose();
		Assert.True(GamePlay.WaitUntil(2, () => GamePlay.Status == Gm.RESULT));
		// Total is gold plus score plus the rounded distance times 10. For example, distance 3.4,
		// gold 2 and score 20 give 3 units and 2 + 20 + 30 = 52.
		int units = (int)(Gm.distanceSurvival + 0.5f), gold = GamePlay.Get<int>(Gm, "gold");
		int total = gold + GamePlay.Get<int>(Gm, "score") + units * 10;
		Assert.True(Harness.Obj("labelNewRecord").active);
		Assert.False(Harness.Obj("labelResult").active);
		Harness.Run("wait 3");
		Assert.Equal("" + gold, Harness.Label("labelGoldSurvival"));
		Assert.Equal(units + " x10", Harness.Label("labelDistSurvival"));
		Assert.Equal("" + total, Harness.Label("labelTotalSurvival"));
		// The best distance is stored rounded to one decimal; the total is saved, submitted and
		// written to the cloud file.
		Assert.Equal((float)Math.Round(Gm.distanceSurvival, 1), PlayerPrefs.GetFloat("bestDistance"));
		Assert.Equal(total, PlayerPrefs.GetInt("bestSurvival"));
		Assert.Contains("submitScore com.renrivan.game.Animals.ScoreArcade " + total, Harness.Output);
		Assert.Contains("bestSurvival/" + total + "\n", Harness.CloudText);
		Harness.Run("click btnReplaySurvival");
		Assert.Equal("" + PlayerPrefs.GetFloat("bestDistance"), Harness.Label("labelBestDist"));
		Assert.Equal(Gm.WAITPLAYER, GamePlay.Status);
		Assert.False(Gm.panelRESULT.active);
		// Replay resets the distance to 0 and shows the new best.
		Assert.Equal(0, Gm.distanceSurvival);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void InGameAchievementsForBouncesDistancesPhotographerNearMissAndLoneLanding()
	{
		// Each count starts one short: 99 bounces, 9 photographer taps and 4 near misses.
		GamePlay.Enter(0, 0, "nbrRebond=99", "tapPaparazzi=9", "deJustesse=4");
		Assert.True(GamePlay.GuardUntil(3, () => GamePlay.Achieved(25)));
		// A run that collected something does not count against the next one.
		Gm.setHasCollectedSomething();
		Gm.goReplay();
		Harness.Run("wait 1");
		// A distance of 100.5 is set by the harness, and two frames later achievements 20, 30 and
		// 31 are present.
		Harness.Run("set gameManager distanceSurvival 100.5");
		GamePlay.Guard();
		GamePlay.Guard();
		Assert.True(GamePlay.Achieved(20) && GamePlay.Achieved(30) && GamePlay.Achieved(31));
		// The photographer is tapped during its pause before the flash.
		GamePlay.Catch(16);
		Transform photo = Harness.Obj("prefabPaparazzi(Clone)").transform;
		// Waits until the photographer has grown past scale 2 and stands on the bottom edge,
		// -limMondeV plus half its height, before tapping it at y -1.
		Assert.True(GamePlay.WaitUntil(1, () => photo.localScale.y > 2 && photo.localPosition.y >= -Gm.limMondeV + photo.localScale.y / 2 - 0.001f));
		Harness.Run("touch " + GamePlay.Px(photo.localPosition.x, -1f));
		Assert.Equal(10, PlayerPrefs.GetInt("tapPaparazzi"));
		// The tap's mark stays a moment where the finger hit.
		Transform paf = Harness.Obj("prefabPaf(Clone)").transform;
		Assert.Equal(Gm.panelA.transform, paf.parent);
		Assert.Equal(1.2f, paf.localScale.x);
		Assert.True(GamePlay.Achieved(32));
		// A rock falls past the paddle, moved aside at the last moment.
		Assert.True(GamePlay.GuardUntil(2, () => GamePlay.Jumpers[0].vel.y > 4.5f));
		Rocher rock = ((GameObject)UnityEngine.Object.Instantiate(Gm.prefabRocher)).GetComponent<Rocher>();
		rock.setRocher(0);
		// Up to 150 frames while the rock exists. Once it is between -0.6 and -2, the paddle is
		// moved 0.9 units away from the rock toward the middle.
		for (int i = 0; i < 150 && rock != null; i++)
		{
			float ry = GamePlay.Pos(rock).y;
			if (ry < -0.6f && ry > -2f) Harness.Run("touch " + GamePlay.Px(GamePlay.Pos(rock).x + (GamePlay.Pos(rock).x > 0 ? -0.9f : 0.9f), -1.5f));
			else GamePlay.Guard();
		}
		Assert.Equal(5, PlayerPrefs.GetInt("deJustesse"));
		Assert.True(GamePlay.Achieved(34));
		// Finishing the level must then add achievement 37.
		GamePlay.ToEnd();
		Assert.True(GamePlay.GuardUntil(10, () => GamePlay.Status == Gm.WIN));
		Assert.True(GamePlay.Achieved(37));
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void TappingTheLionRoarsOnceAndPushesCagesAwayAndTheGiraffeJumpsAgain()
	{
		GamePlay.Enter(0, 0);
		Animal lion = GamePlay.Jumpers.Single();
		GamePlay.GuardUntil(0.3f, () => false);
		Prison cage = ((GameObject)UnityEngine.Object.Instantiate(Gm.prefabPrison)).GetComponent<Prison>();
		// Places a cage at 1, 1, then waits until the lion is above 0 and rising.
		cage.setPrison(1f, 1f);
		Vector3 at = GamePlay.Pos(cage);
		Assert.True(GamePlay.GuardUntil(2, () => GamePlay.Pos(lion).y > 0 && lion.vel.y > 1));
		Harness.Sounds();
		Harness.Run("wait 0.13");
		Harness.Run("touch " + GamePlay.Px(GamePlay.Pos(lion).x, GamePlay.Pos(lion).y));
		// The first tap on the lion gives 8 roar effects, the Lion clip and, within 0.2 s, a cage
		// pushed more than 0.3 to the right. A second tap plays no roar.
		Assert.Equal(8, GamePlay.Count("prefabEffetHurlement(Clone)"));
		Assert.Contains("Lion", Harness.Sounds());
		Harness.Run("wait 0.2");
		Assert.True(GamePlay.Pos(cage).x > at.x + 0.3f);
		Assert.True(GamePlay.GuardUntil(3, () => GamePlay.Pos(lion).y > 0 && lion.vel.y > 1));
		Harness.Run("wait 0.13");
		Harness.Run("touch " + GamePlay.Px(GamePlay.Pos(lion).x, GamePlay.Pos(lion).y));
		Assert.DoesNotContain("Lion", Harness.Sounds());

		// With animal 5 chosen, a tap while rising adds more than 2 to the upward velocity, while
		// a tap on the way down does nothing.
		GamePlay.Enter(0, 0, "selectedAni=5");
		Animal giraffe = GamePlay.Jumpers.Single();
		Assert.Equal(5, giraffe.getTypeAnimal());
		Assert.True(GamePlay.GuardUntil(3, () => GamePlay.Pos(giraffe).y > 0 && giraffe.vel.y > 2));
		Harness.Run("wait 0.13");
		float vy = giraffe.vel.y;
		Harness.Run("touch " + GamePlay.Px(GamePlay.Pos(giraffe).x, GamePlay.Pos(giraffe).y));
		Assert.True(giraffe.vel.y > vy + 2);
		Assert.True(GamePlay.GuardUntil(3, () => giraffe.vel.y < 0 && GamePlay.Pos(giraffe).y > 0));
		Harness.Run("wait 0.13");
		Harness.Run("touch " + GamePlay.Px(GamePlay.Pos(giraffe).x, GamePlay.Pos(giraffe).y));
		Assert.True(giraffe.vel.y < 0);
		// Bounced off the paddle, it can jump again, falling or not.
		Assert.True(GamePlay.GuardUntil(3, () => giraffe.vel.y > 4));
		Assert.True(GamePlay.GuardUntil(3, () => giraffe.vel.y < 0 && GamePlay.Pos(giraffe).y > 0));
		Harness.Run("wait 0.13");
		Harness.Run("touch " + GamePlay.Px(GamePlay.Pos(giraffe).x, GamePlay.Pos(giraffe).y));
		Assert.True(giraffe.vel.y > 3);
		Assert.Equal(0, Debug.errorCount);
	}
}
