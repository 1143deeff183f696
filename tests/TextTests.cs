/*
 * Checks how BaseTextManager chooses and parses language files. Labels and fonts follow
 * Application.systemLanguage, and LoadLanguage reads msgid/msgstr pairs from Resources/Languages
 * by name. Each test restores English in a finally block, so later tests see the default texts.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The language file's parse: texts in the system's language, fonts by language.
public class TextTests
{
	[Fact]
	public void LabelsFollowTheSystemLanguageAndFontsSwapOrShrink()
	{
		// systemLanguage is global, so the finally block must restore it even when an assertion
		// fails.
		try
		{
			Application.systemLanguage = SystemLanguage.French;
			Harness.Home();
			// French reports "fr" and gives a Play label that is neither the key nor the English
			// word.
			Assert.Equal("fr", BaseTextManager.GetLang());
			string jouer = BaseTextManager.GetText("btnPlay");
			Assert.NotEqual("btnPlay", jouer);
			Assert.NotEqual("Play", jouer);
			Assert.Contains("[btnPlay: " + jouer + "]", Harness.Screen);
			Harness.Run("click btnSettings");
			Harness.Run("wait 1");
			Assert.Equal(BaseTextManager.GetText("settingsTitle"), Harness.Label("titleSettings"));
			// The French settings title keeps full scale 1.
			Assert.Equal(1, Harness.Obj("titleSettings").transform.localScale.x);
			// A second start: the language is known when the loading screen picks its fonts.
			Application.systemLanguage = SystemLanguage.Japanese;
			Harness.Home();
			Harness.Start("scene_loading");
			// Japanese swaps in fontMainJa on the loading screen and shrinks the settings title to
			// 0.8.
			Assert.Same(Harness.Find<UIFont>("fontMainJa"), Harness.Find<UIFont>("fontMain").replacement);
			Harness.Run("wait 2");
			Harness.Run("click btnSettings");
			Harness.Run("wait 1");
			Assert.Equal(0.8f, Harness.Obj("titleSettings").transform.localScale.x, 3);
		}
		finally
		{
			Application.systemLanguage = SystemLanguage.English;
			Engine.Reset();
			// Called with its result discarded, so the text manager runs once more under English.
			BaseTextManager.GetText("");
		}
	}

	[Fact]
	public void LanguageFileParsesMultiLineTextsAndMissingKeysGiveTheKey()
	{
		// Written into the output's Resources/Languages, where LoadLanguage finds it by name
		// without the extension.
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Languages", "string-test.txt");
		// Covers an escaped newline, a msgstr continued on the next line with an escaped quote, an
		// empty msgstr, a padded msgid and trailing blank lines.
		File.WriteAllText(file, string.Join("\n",
			"msgid \"one\"", "msgstr \"First\\nline\"", "",
			"  msgid \"two\"  ", "msgstr \"Said \\\"hi", "  and more\"", "",
			"msgid \"empty\"", "msgstr \"\"", "",
			"msgid \"last\"", "msgstr \"Last\"", "", ""));
		try
		{
			Assert.True(BaseTextManager.LoadLanguage("string-test"));
			// The escaped \n in the file becomes a real newline.
			Assert.Equal("First\nline", BaseTextManager.GetText("one"));
			// The escaped quote stays as backslash-quote, and the continuation line is appended
			// with no newline, its leading spaces kept.
			Assert.Equal("Said \\\"hi  and more", BaseTextManager.GetText("two"));
			// An empty msgstr gives back the key, just as a missing key does, even one containing
			// a newline.
			Assert.Equal("empty", BaseTextManager.GetText("empty"));
			Assert.Equal("Last", BaseTextManager.GetText("last"));
			Assert.Equal("no such\nkey", BaseTextManager.GetText("no such\nkey"));
			// A missing file returns false and keeps the texts already loaded.
			Assert.False(BaseTextManager.LoadLanguage("string-none"));
			Assert.Equal("Last", BaseTextManager.GetText("last"));
			// A file that ends on its msgstr line keeps that last text.
			File.WriteAllText(file, "msgid \"last\"\nmsgstr \"Final\"");
			Assert.True(BaseTextManager.LoadLanguage("string-test"));
			Assert.Equal("Final", BaseTextManager.GetText("last"));
		}
		finally
		{
			File.Delete(file);
			BaseTextManager.LoadLanguage("string-en");
		}
	}
}
