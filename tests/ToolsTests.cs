/*
 * Runs scene_tools and checks its developer tools. They write metadata.xml with achievement texts
 * in English and French, fill PluginScript's achievement and leaderboard lists from pasted
 * tab-separated text, and crop a viewport camera between two corner objects. The tools are driven
 * with "set <object> <field> <value>", and a trigger field returns to False once handled.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The developer's tools in scene_tools.
public class ToolsTests
{
	[Fact]
	public void MetadataHoldsEnglishAndFrenchTexts()
	{
		// Deleted first so that the file read below must come from this run.
		File.Delete("metadata.xml");
		// Reads the expected texts in both languages, ending with English loaded.
		BaseTextManager.LoadLanguage("string-fr");
		string fr = BaseTextManager.GetText("achievTitle1"), frDesc = BaseTextManager.GetText("achiev1");
		BaseTextManager.LoadLanguage("string-en");
		string en = BaseTextManager.GetText("achievTitle1"), enDesc = BaseTextManager.GetText("achiev1"), en2 = BaseTextManager.GetText("achievTitle2");
		Assert.NotEqual(en, fr);
		Harness.Start("scene_tools");
		Harness.Run("wait 0.1");
		string xml = File.ReadAllText("metadata.xml");
		// There are 50 achievement entries, each with its id, a reference name prefixed "Animals -
		// ", an en-US locale and an fr-FR locale.
		Assert.Equal(50, Regex.Matches(xml, "<achievement position=").Count);
		Assert.Contains("<achievement_id>com.renrivan.game.Animals.achiev1</achievement_id>\n<reference_name>Animals - " + en + "</reference_name>", xml);
		Assert.Contains("<locale name=\"en-US\"><title>" + en + "</title>\n<before_earned_description>" + enDesc, xml);
		// Unlike en-US, fr-FR has a newline before its title, and the check matches that layout
		// exactly.
		Assert.Contains("<locale name=\"fr-FR\">\n<title>" + fr + "</title>\n<before_earned_description>" + frDesc, xml);
		Assert.Contains("<points>50</points>", xml);
		Assert.Contains("<locale name=\"en-US\"><title>" + en2 + "</title>", xml);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void PastedTextFillsThePluginsAchievementAndLeaderboardLists()
	{
		Harness.Start("scene_tools");
		PluginScript ps = Harness.Find<PluginScript>("plugin");
		// Four entries are added first, yet only two remain afterwards, so entries beyond
		// nbAchievements are dropped.
		for (int i = 0; i < 4; i++) ps.listAchievements.Add(new PluginProps.Achievement());
		Harness.Run("set addAchievements nbAchievements 2");
		// Tab-separated input; " Second" comes out as "Second", so the parts are trimmed.
		Harness.Run("set addAchievements allAchievDesc First\t Second\tThird");
		// Setting the trigger True builds the lists, and it reads False again afterwards.
		Harness.Run("set addAchievements addAchievements True");
		Harness.Run("set addAchievements nbLeaderboards 1");
		Harness.Run("set addAchievements allLeadDesc Best score");
		Harness.Run("set addAchievements addLeaderboards True");
		Harness.Run("wait 0.03");
		Assert.Equal(2, ps.listAchievements.Count);
		PluginProps.Achievement a = ps.listAchievements[1];
		// Ids use the 1-based position: the second entry gets game.achiev2 and game.ios.achiev2,
		// an "ios "-prefixed reference name and 10 points.
		Assert.Equal("game.achiev2", a.idAndroid);
		Assert.Equal("game.ios.achiev2", a.idIOS);
		Assert.Equal("Second", a.name);
		Assert.Equal("ios Second", a.iosReferenceName);
		Assert.Equal(10, a.points);
		Assert.Equal("First", ps.listAchievements[0].description);
		PluginProps.Leaderboard l = Assert.Single(ps.listLeaderboards);
		Assert.Equal("game.score1", l.idAndroid);
		Assert.Equal("Best score", l.name);
		Assert.True(l.ascending);
		Assert.Equal("addAchievements.addAchievements = False", Harness.Run("get addAchievements addAchievements"));
	}

	[Fact]
	public void ViewportCameraIsCroppedToTheTwoCorners()
	{
		Harness.Start("scene_tools");
		Harness.Run("wait 0.03");
		// At the default corners the rect is inset 0.125 on each side, giving a size of 0.75, and
		// the orthographic size equals that height.
		Camera cam = Harness.Find<Camera>("viewportCamera");
		Assert.Equal(0.125f, cam.rect.x, 4);
		Assert.Equal(0.125f, cam.rect.y, 4);
		Assert.Equal(0.75f, cam.rect.width, 4);
		Assert.Equal(0.75f, cam.rect.height, 4);
		Assert.Equal(0.75f, cam.orthographicSize, 4);
		// The origin maps to the screen centre, so the bottom becomes 0.5 and the width 0.5 −
		// 0.125 = 0.375.
		Harness.Obj("bottomRight").transform.localPosition = new Vector3(0, 0, 0);
		Harness.Run("wait 0.03");
		Assert.Equal(0.5f, cam.rect.y, 4);
		Assert.Equal(0.375f, cam.rect.width, 4);
	}
}
