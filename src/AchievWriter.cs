/*
 * Builds achievement metadata as XML text and writes it to metadata.xml when the component starts.
 * Each of 50 entries gets an en-US and an fr-FR locale, with titles and descriptions pulled from
 * BaseTextManager after switching its loaded string table.
 */
using UnityEngine;
using System.IO;

public class AchievWriter : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
		string buffXml = string.Empty;
		// The index drives everything: entry 7 gets position 7, 7 points, an id ending in achiev7,
		// and text keys achievTitle7 and achiev7.
		for (int i = 1; i <= 50; i++) {
			buffXml += "<achievement position=\"" + i + "\">\n";
			buffXml += "<achievement_id>com.renrivan.game.Animals.achiev" + i + "</achievement_id>\n";
			// Reloading English each pass is needed because the previous pass ended with the
			// French table loaded.
			BaseTextManager.LoadLanguage("string-en");
			buffXml += "<reference_name>Animals - " + BaseTextManager.GetText("achievTitle" + i) + "</reference_name>\n";
			buffXml += "<points>" + i + "</points>\n";
			buffXml += "<hidden>false</hidden>\n";
			buffXml += "<reusable>false</reusable>\n";
			buffXml += "<locales>\n";
			buffXml += "<locale name=\"en-US\">";
			buffXml += "<title>" + BaseTextManager.GetText("achievTitle" + i) + "</title>\n";
			buffXml += "<before_earned_description>" + BaseTextManager.GetText("achiev" + i) + "</before_earned_description>\n";
			// Both descriptions read the same key, so they always match.
			buffXml += "<after_earned_description>" + BaseTextManager.GetText("achiev" + i) + "</after_earned_description>\n";
			buffXml += "<achievement_after_earned_image>\n";
			buffXml += "<file_name>icon1024px.png</file_name>\n";
			buffXml += "<size>288557</size>\n";
			buffXml += "<checksum type=\"md5\">b2d735ecf028aa5cfa9d3acbaec77c24</checksum>\n";
			buffXml += "</achievement_after_earned_image>\n";
			buffXml += "</locale>\n";
			
			BaseTextManager.LoadLanguage("string-fr");
			buffXml += "<locale name=\"fr-FR\">\n";
			buffXml += "<title>" + BaseTextManager.GetText("achievTitle" + i) + "</title>\n";
			buffXml += "<before_earned_description>" + BaseTextManager.GetText("achiev" + i) + "</before_earned_description>\n";
			buffXml += "<after_earned_description>" + BaseTextManager.GetText("achiev" + i) + "</after_earned_description>\n";
			buffXml += "<achievement_after_earned_image>\n";
			buffXml += "<file_name>icon1024px.png</file_name>\n";
			buffXml += "<size>288557</size>\n";
			buffXml += "<checksum type=\"md5\">b2d735ecf028aa5cfa9d3acbaec77c24</checksum>\n";
			buffXml += "</achievement_after_earned_image>\n";
			buffXml += "</locale>\n";
			buffXml += "</locales>\n";
			buffXml += "</achievement>\n";
		}
		// The relative path resolves against the working directory, and an existing file is
		// overwritten.
		File.WriteAllText("metadata.xml", buffXml);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
