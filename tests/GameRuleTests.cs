using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Utils;
using Xunit;

// The rules the game scene rests on: the level pack, what its ids spawn, stars, ends, survival, chests.
public class GameRuleTests
{
	static GameManager Gm { get { return GameManager.Instance; } }

	// A level as its pack holds it, read here on its own: the items and the background byte.
	static ItemLevelParser[] Pack(int world, int level, out int bg)
	{
		using var r = new BinaryReader(File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Resources", "world" + world + ".txt.bytes")));
		r.ReadUInt16();
		for (int i = 0; ; i++)
		{
			r.ReadUInt32();
			bg = r.ReadByte();
			var items = new ItemLevelParser[r.ReadUInt16()];
			for (int j = 0; j < items.Length; j++) items[j] = new ItemLevelParser((int)r.ReadUInt32(), r.ReadSingle(), r.ReadSingle());
			if (i == level) return items;
		}
	}

	static ItemLevelParser[] Book { get { return GamePlay.Get<ItemLevelParser[]>(Gm, "itemsBook"); } }

	// The level's items from here on are these (id, x, y) instead.
	static void Lay(params (int id, float x, float y)[] items)
	{
		typeof(GameManager).GetField("itemsBook", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(Gm, items.Select(i => new ItemLevelParser(i.id, i.x, i.y)).ToArray());
		Gm.levelIndex = 0;
		Gm.levelIndexCount = items.Length;
	}

	static int Sprites(string prefix)
	{
		return Engine.Objects.Count(go => go.name == "prefabPiece(Clone)" && go.active && go.GetComponent<UISprite>().spriteName.StartsWith(prefix));
	}

	static int Lit { get { return new[] { Gm.goStarA, Gm.goStarB, Gm.goStarC }.Count(GamePlay.Lit); } }

	static string NextStatus { get { return Harness.Run("get gameManager nextStatus"); } }

	[Fact]
	public void LevelPackIsReadThroughToTheAskedLevel()
	{
		ItemLevelParser[] pack = Pack(9, 19, out int bg);
		GamePlay.Enter(9, 19);
		Assert.Equal("10-20", Harness.Label("goTextLevel"));
		Assert.Equal(pack.Select(i => (i.getID(), i.getPosX(), i.getPosY())), Book.Select(i => (i.getID(), i.getPosX(), i.getPosY())));
		Assert.Same(Gm.atlasBG[(bg - 1) % 5], Gm.background.GetComponent<UITexture>().mainTexture);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void LevelIdsSpawnTheirPiecesAndThePiecesAct()
	{
		GamePlay.Enter(0, 3, "itemShop_4=1", "itemShop_6=1");
		GamePlay.Guard();
		float s = Gm.scrollYdone;
		Lay((12, 0, 3f), (109, -0.5f, 3.1f), (150, 0, 3.2f), (205, -1, 3.3f), (303, -2, 3.4f));
		GamePlay.Guard();
		// Layout 12: 85 pieces 0.27 apart, centred on x by its 13-wide first row; 6 kept (itemShop_4),
		// 7 and 8 (itemShop_5 missing) turned into coins.
		Assert.Equal(29, Sprites("piece_"));
		Assert.Equal(48, Sprites("collectible_3"));
		Assert.Equal(4, Sprites("collectible_4"));
		Assert.Equal(4, Sprites("collectible_5"));
		Assert.Equal(0, Sprites("collectible_6") + Sprites("collectible_7"));
		Assert.Equal(-6.5f * 0.27f, Engine.Objects.Where(go => go.name == "prefabPiece(Clone)" && go.active).Min(go => go.transform.localPosition.x), 3);
		Assert.Equal(1, Sprites("bonus_aimant"));
		Rocher rock = Harness.Find<Rocher>("prefabRocher(Clone)");
		Assert.Equal("rocher", rock.GetComponent<UISprite>().spriteName);
		Assert.Equal(2, GamePlay.Count("prefabAttention(Clone)"));
		Prison cage = Harness.Find<Prison>("prefabPrison(Clone)");
		Assert.Equal(-Gm.limMonde + 1.2f, GamePlay.Pos(cage).x, 3);
		Animal waiting = Gm.goAnimals.Single(a => a != null && a.getStatus() == 0);
		Assert.Equal(1, waiting.getTypeAnimal());
		Assert.Equal(Gm.limMonde - 1.2f, GamePlay.Pos(waiting).x, 3);
		Assert.Equal(new[] { "plateforme_5", "plateforme_3" }, Engine.Objects.Where(go => go.name == "prefabPlatform(Clone)").Select(go => go.GetComponent<UISprite>().spriteName));
		// A jumper touching the waiting animal takes it along; a cage catches one of the two.
		Animal lion = GamePlay.Jumpers.Single();
		waiting.transform.localPosition = GamePlay.Pos(lion);
		GamePlay.Guard();
		Assert.Equal(2, GamePlay.Jumpers.Length);
		cage.transform.localPosition = GamePlay.Pos(lion);
		GamePlay.Guard();
		Animal caught = Gm.goAnimals.Single(a => a != null && a.getStatus() == -1);
		Assert.Equal(GamePlay.Pos(cage).x, GamePlay.Pos(caught).x);
		Assert.Equal(Gm.GAME, GamePlay.Status);
		// The rock breaks one level of the paddle's edges (itemShop_6: one spare).
		Assert.Equal(2, Engine.Objects.Count(go => go.name == "bord(Clone)" && go.GetComponent<UISprite>().spriteName == "bordD_2"));
		// The hit leaves its mark on panelA for a moment.
		Assert.True(GamePlay.GuardUntil(4, () => Harness.Obj("prefabPaf(Clone)") != null));
		Assert.Equal(Gm.panelA.transform, Harness.Obj("prefabPaf(Clone)").transform.parent);
		Assert.True(GamePlay.GuardUntil(4, () => rock == null));
		Assert.Equal(2, Engine.Objects.Count(go => go.name == "bord(Clone)" && go.GetComponent<UISprite>().spriteName == "bordD_1"));
		Assert.True(Gm.goPlayer.active);
		// During the rocket only waiting animals come: no hazard 114, spike 151 or cage.
		Gm.setFusee();
		int items = GamePlay.ActiveItems, cages = GamePlay.Count("prefabPrison(Clone)");
		Lay((114, 0, 3f), (151, 0, 3.1f), (201, -3, 3.2f), (302, -3, 3.3f));
		GamePlay.Guard();
		Assert.Equal(items, GamePlay.ActiveItems);
		Assert.Equal(0, GamePlay.Count("prefabRocher(Clone)"));
		Assert.Equal(cages, GamePlay.Count("prefabPrison(Clone)"));
		Assert.Equal(0, GamePlay.Pos(Gm.goAnimals.Single(a => a != null && a.getStatus() == 0)).x);
		// A second rock finds no edge to spare: the paddle is gone and the run ends.
		((GameObject)UnityEngine.Object.Instantiate(Gm.prefabRocher)).GetComponent<Rocher>().setRocher(0);
		Assert.True(GamePlay.GuardUntil(4, () => !Gm.goPlayer.active));
		Assert.Equal("gameManager.nextStatus = " + Gm.GAMEOVER, NextStatus);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void WhatFellBesideThePaddleIsNotCaughtFromBelowItAndAShakeSettles()
	{
		GamePlay.Enter(0, 0);
		GamePlay.Guard();
		Harness.Run("touch " + GamePlay.Px(-0.6f, -1.5f));
		float py = Gm.goPlayer.transform.localPosition.y;
		Animal lion = GamePlay.Jumpers.Single();
		Rocher rock = ((GameObject)UnityEngine.Object.Instantiate(Gm.prefabRocher)).GetComponent<Rocher>();
		rock.setRocher(0);
		// Below the paddle's top beside it, then under its span far below: the lion falls on, the rock passes.
		foreach (float[] at in new[] { new[] { 1.5f, py - 0.1f }, new[] { -0.6f, py - 1f } })
		{
			lion.transform.localPosition = rock.transform.localPosition = new Vector3(at[0], at[1], 0);
			lion.vel = new Vector2(0, -1);
			Harness.Run("wait 0.03");
		}
		Assert.True(lion.vel.y < 0);
		Assert.False(rock == null);
		Assert.True(Gm.goPlayer.active);
		// A shake stronger up and down than sideways leaves the camera where it was.
		RumbleCam.Instance.setRumble(0.1f, 0.3f, 2);
		Harness.Run("wait 1");
		Assert.InRange(RumbleCam.Instance.cam.transform.position.y, -0.01f, 0.01f);
		// A pool whose last free object was just handed out gives one freed after it, not that one again.
		Spawner pool = new Spawner(Gm.prefabPiece, 2);
		GameObject first = pool.Instantiate();
		pool.Instantiate();
		first.active = false;
		Assert.Same(first, pool.Instantiate());
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void StarsLightAtTwentyFortyFiveAndSeventyThreePercentOfThePieces()
	{
		// Level 7-15 counts 184 pieces: stars at 37, 83 and 135; bonuses do not count.
		GamePlay.Enter(6, 14);
		GamePlay.Guard();
		var lit = new System.Collections.Generic.List<int>();
		int n = 0;
		foreach (int k in new[] { 36, 37, 82, 83, 134, 135 })
		{
			if (k == 37) { GamePlay.Catch(10); GamePlay.Guard(); Assert.Equal(0, Lit); }
			for (Animal a = GamePlay.Jumpers[0]; n < k; n++)
				Gm.spawnItem.Instantiate().GetComponent<Item>().setType(1, GamePlay.Pos(a).x, GamePlay.Pos(a).y);
			GamePlay.Guard();
			GamePlay.Guard();
			lit.Add(Lit);
		}
		Assert.Equal(new[] { 0, 1, 1, 2, 2, 3 }, lit);
		Assert.Equal(0, Debug.errorCount);
	}

	// One more jumping animal, as a revive brings it.
	static Animal Jumper(float x, float y)
	{
		Animal a = ((GameObject)UnityEngine.Object.Instantiate(Gm.prefabAnimal)).GetComponent<Animal>();
		a.setStatus(1);
		a.setAnimal(1, x, y);
		Gm.goAnimals.Add(a);
		return a;
	}

	[Fact]
	public void WinWaitsForEveryJumperToLandAndGameOverForTheLastOneLost()
	{
		GamePlay.Enter(0, 0);
		GamePlay.Guard();
		Animal lion = GamePlay.Jumpers.Single(), other = Jumper(1.2f, -1.5f);
		Assert.True(GamePlay.GuardUntil(3, () => other == null, lion));
		Harness.Run("wait 2");
		Assert.Equal(Gm.GAME, GamePlay.Status);
		Assert.Equal("gameManager.nextStatus = -1", NextStatus);
		GamePlay.ToEnd();
		for (int i = 0; i < 300 && GamePlay.Status != Gm.WIN; i++)
		{
			if (lion.getStatus() == 1) Assert.Equal("gameManager.nextStatus = -1", NextStatus);
			GamePlay.Guard(lion);
		}
		Assert.Equal(Gm.WIN, GamePlay.Status);
		Assert.Equal(3, lion.getStatus());
		// Replayed: one of two caged, the other lost; a caged animal does not keep the run going.
		Harness.Run("click btnWinReplay");
		Harness.Run("wait 0.5");
		GamePlay.Guard();
		other = Jumper(1f, 0);
		((GameObject)UnityEngine.Object.Instantiate(Gm.prefabPrison)).GetComponent<Prison>().setPrison(1f, GamePlay.Pos(other).y - 0.65f);
		GamePlay.Guard();
		Assert.Equal(-1, other.getStatus());
		Assert.Equal("gameManager.nextStatus = -1", NextStatus);
		lion = GamePlay.Jumpers.Single();
		Harness.Run("hold Left 0.6");
		Assert.True(GamePlay.WaitUntil(3, () => lion == null));
		Assert.True(other != null);
		Assert.Equal("gameManager.nextStatus = " + Gm.GAMEOVER, NextStatus);
		Assert.True(GamePlay.WaitUntil(2, () => GamePlay.Status == Gm.COFFRE));
		Assert.Equal(0, Debug.errorCount);
	}

	// The survival chain from world and level at the end of the current level, with Random's next
	// value drawn in [lo, hi); again if scenery drew one first.
	static void Chain(int world, int level, double lo, double hi)
	{
		for (int t = 0; t < 5; t++)
		{
			VarsManager2.Instance.world = world;
			VarsManager2.Instance.level = level;
			float last = GamePlay.End - 4;
			Harness.Run("set gameManager scrollYdone " + (last - 0.3f).ToString(System.Globalization.CultureInfo.InvariantCulture));
			GamePlay.Guard();
			var before = Engine.Objects.Where(go => go.GetComponent<Decor>() != null).ToList();
			Harness.Run("set gameManager scrollYdone " + (last - 0.01f).ToString(System.Globalization.CultureInfo.InvariantCulture));
			GamePlay.Seed(lo, hi);
			GamePlay.Guard();
			if (Engine.Objects.All(go => go.GetComponent<Decor>() == null || before.Contains(go))) return;
		}
	}

	[Fact]
	public void SurvivalChainsRandomLevelsAndStaysInTheLastWorld()
	{
		GamePlay.Enter(0, -1, "lvl_0_19=3");
		Assert.InRange(VarsManager2.Instance.level, 1, 10);
		GamePlay.Guard();
		// Ahead by 1 + value*10 levels; past the 20th into the next world, but not past the last.
		foreach (var (world, level, lo, hi, nextWorld, next) in new[] { (0, 5, 0.9, 1.0, 0, 15), (0, 19, 0.0, 0.1, 1, 0), (9, 19, 0.9, 1.0, 9, 9) })
		{
			Chain(world, level, lo, hi);
			Assert.Equal((nextWorld, next), (VarsManager2.Instance.world, VarsManager2.Instance.level));
			Assert.Equal(Pack(nextWorld, next, out _).Length, Book.Length);
			Assert.True(Gm.scrollYdone < 0.1f);
		}
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void SurvivalScoreIsGoldPlusPointsPlusTenPerRoundedUnitAndRecordsOnlyGrow()
	{
		GamePlay.Enter(0, -1, "lvl_0_19=3", "bestSurvival=5000", "bestDistance=900.0");
		GamePlay.Guard();
		GamePlay.Catch(1);
		GamePlay.Catch(2);
		Harness.Run(GamePlay.Pos(GamePlay.Jumpers[0]).x < 0 ? "hold Right 0.6" : "hold Left 0.6");
		Assert.True(GamePlay.WaitUntil(3, () => NextStatus != "gameManager.nextStatus = -1"));
		Harness.Run("set gameManager distanceSurvival 42.6");
		Assert.True(GamePlay.WaitUntil(2, () => GamePlay.Status == Gm.RESULT));
		Harness.Run("wait 3");
		Assert.Equal("1", Harness.Label("labelGoldSurvival"));
		Assert.Equal("43 x10", Harness.Label("labelDistSurvival"));
		Assert.Equal("441", Harness.Label("labelTotalSurvival"));
		Assert.True(Harness.Obj("labelResult").active);
		Assert.False(Harness.Obj("labelNewRecord").active);
		Assert.Equal(900f, PlayerPrefs.GetFloat("bestDistance"));
		Assert.Equal(5000, PlayerPrefs.GetInt("bestSurvival"));
		Assert.DoesNotContain("submitScore", Harness.Output);
		Assert.Equal(0, Debug.errorCount);
	}

	// Opens a chest on the chest screen with the next random value in [lo, hi), then OK.
	static string Chest(double lo, double hi)
	{
		GamePlay.Seed(lo, hi);
		Harness.Run("click coffreA");
		string gift = Harness.Label("labelGift");
		Harness.Run("click btnOkCoffre");
		return gift;
	}

	[Fact]
	public void ChestsGiveTenCoinsOrTwoHundredOrAReviveOrABoost()
	{
		GamePlay.Enter(0, 0);
		GamePlay.Guard();
		GamePlay.Lose();
		Assert.True(GamePlay.WaitUntil(1, () => GamePlay.Status == Gm.COFFRE));
		Assert.Equal(BaseTextManager.GetText("bonusCoffre2"), Chest(4 / 6.0, 5 / 6.0));
		Assert.Equal(Gm.WAITPLAYER, GamePlay.Status);
		Assert.False(Gm.panelGAMEOVER.active);
		Animal revived = GamePlay.Jumpers.Single();
		Assert.True(revived.isShield());
		Assert.Equal(Gm.goPlayer.transform.localPosition.x, GamePlay.Pos(revived).x);
		Harness.Run("wait 0.3");
		GamePlay.Guard();
		Assert.Equal(Gm.GAME, GamePlay.Status);
		GamePlay.Lose();
		Assert.True(GamePlay.WaitUntil(1, () => GamePlay.Status == Gm.GAMEOVER));
		// The chest screen again, as a first game over on a level opens it.
		foreach (var (lo, hi, text, coins) in new[] { (0.0, 0.5, "bonusCoffre0", 10), (0.5, 4 / 6.0, "bonusCoffre1", 210), (5 / 6.0, 1.0, "bonusCoffre3", 210) })
		{
			AnimFinManager.Instance.setCoffre();
			Assert.Equal(BaseTextManager.GetText(text), Chest(lo, hi));
			Assert.Equal(coins, PlayerPrefs.GetInt("laTune"));
			Assert.Equal(Gm.GAMEOVER, GamePlay.Status);
		}
		Assert.NotEqual("bonusCoffre3", BaseTextManager.GetText("bonusCoffre3"));
		Assert.Equal(1, PlayerPrefs.GetInt("bonusBoost"));
		Harness.Run("click btnOverReplay");
		Assert.True(Gm.isFusee());
		Assert.False(PlayerPrefs.HasKey("bonusBoost"));
		Assert.Equal(0, Debug.errorCount);
	}
}
