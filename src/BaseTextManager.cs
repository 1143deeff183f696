using UnityEngine;
using System;
using System.Collections;
using System.IO;

public class BaseTextManager : MonoBehaviour {
	private static BaseTextManager instance;
	private static Hashtable textTable;
	
	/// <summary>
	/// A private constructor still runs when AddComponent creates the component, so the language
	/// and file name are chosen here. Unlisted languages use "string-default".
	/// </summary>
	private BaseTextManager() {
		
		switch (Application.systemLanguage) {
			case SystemLanguage.English:
				lang = "en";
				break;
			case SystemLanguage.French:
				lang = "fr";
				break;
			case SystemLanguage.Spanish:
				lang = "es";
				break;
			case SystemLanguage.German:
				lang = "de";
				break;
			case SystemLanguage.Hungarian:
				lang = "hu";
				break;
			case SystemLanguage.Polish:
				lang = "pl";
				break;
			case SystemLanguage.Japanese:
				lang = "ja";
				break;
			case SystemLanguage.Danish:
				lang = "da";
				break;
			case SystemLanguage.Korean:
				lang = "ko";
				break;
			case SystemLanguage.Norwegian:
				lang = "no";
				break;
			case SystemLanguage.Portuguese:
				lang = "pt-rBR";
				break;
			case SystemLanguage.Romanian:
				lang = "ro";
				break;
			case SystemLanguage.Russian:
				lang = "ru";
				break;
			case SystemLanguage.Chinese:
				lang = "zhcn";
				break;
			case SystemLanguage.Czech:
				lang = "cs";
				break;
			case SystemLanguage.Greek:
				lang = "el";
				break;
			case SystemLanguage.Finnish:
				lang = "fi";
				break;
			case SystemLanguage.Italian:
				lang = "it";
				break;
			case SystemLanguage.Swedish:
				lang = "sv";
				break;
			case SystemLanguage.Thai:
				lang = "th";
				break;
			case SystemLanguage.Turkish:
				lang = "tr";
				break;
			case SystemLanguage.Indonesian:
				lang = "id";
				break;
			default:
				lang = "default";
				break;
		}
		_filename = "string-"+lang;
	 }
	static string _filename = string.Empty;
	static string lang = "en";
	public static string GetLang(){GetInstance(); return lang;}
	private static BaseTextManager Instance {
		get {
			// The singleton is created lazily on first use. The language file loads only if a file
			// name is already set by then.
			if (instance == null) {
				GameObject obj = new GameObject("Default TextManager");
				instance = (BaseTextManager)obj.AddComponent(typeof(BaseTextManager));
				if (_filename != string.Empty) {
					LoadLanguage(_filename);
				}
			}
			return instance;
		}
	}
	
	public static BaseTextManager GetInstance() {
		return Instance;
	}
	
	public static bool LoadLanguage(string filename) {
		_filename = filename;
		GetInstance();
		// A null file name clears the table, so every later lookup returns its key unchanged.
		if (filename == null) {
			textTable = null;
			return false;
		}

		string path = "Languages/" + filename;	
		TextAsset po = (TextAsset)Resources.Load(path,typeof(TextAsset));	
		// If the resource is missing, the previous table is kept and false is returned.
		if (po == null) {
			return false;
		}
		if (textTable == null)
		{
			textTable = new Hashtable();
		}
		// We clear the Hashtable every time we load a new language.
		textTable.Clear();

		StringReader reader = new StringReader(po.text);
		string currentMsgId = null;
		string currentMsgStr = null;
		
		// Parser for .strings (PO) files:
		// format: msgid "the text to be translated"
		//         msgstr "the translated text"
		//
		// Parse logic requires that the msgid sentences not extend more than one line.
		
		string line;
		Boolean extendMsgStr = false;
		while ( (line = reader.ReadLine()) != null)	{
			if (extendMsgStr == false) {
				// trim will destroy meaningfull tabs and spaces, therefor their only
				// allowed on empty lines or extendMsgStr lines.
				line = line.Trim();
			}
			if (line.StartsWith ("msgid \"")) {
				// Cutting 7 characters at the start and 1 at the end leaves the inner text, e.g.
				// msgid "abc" gives abc. This assumes the line ends with a quote.
				currentMsgId = line.Substring (7, line.Length - 8);
			}
			else if (line.StartsWith ("msgstr \"")) {
				// A closing quote escaped as \" does not end the string, so the text goes on over
				// the next untrimmed lines.
				if (line.EndsWith ("\"") && !line.EndsWith ("\\\"")) {
					currentMsgStr = line.Substring (8, line.Length - 9);
					extendMsgStr = false;
				}
				else {
					currentMsgStr = line.Substring (8, line.Length - 8);
					extendMsgStr = true;
				}
			}
			else if (extendMsgStr == true) {
				// we have started gathering msgstr "; this is a multi line record
				// best not to trim too much, we dont want to interfere with spaces and tabs 
				// in the middle of a sentence.
				if (line.EndsWith ("\"") && !line.EndsWith ("\\\"")) {
					currentMsgStr += line.Substring (0, line.Length - 1);
					extendMsgStr = false;
				}
				else {
					currentMsgStr += line.Substring (0, line.Length);
					extendMsgStr = true;
				}
			}
			else if (currentMsgId != null && currentMsgStr != null) {
				extendMsgStr=false;
				textTable [currentMsgId] = currentMsgStr;
				currentMsgStr = null;
				currentMsgId = null;
			}
		}
		// A file that ends on its last msgstr line has no later line to store that pair.
		if (currentMsgId != null && currentMsgStr != null) {
			textTable [currentMsgId] = currentMsgStr;
		}
		return true;
	}
	
	public static string GetText (string key0)
	{
		// Keys are stored with a literal \n, so real newlines are escaped before the lookup and
		// unescaped in the result. A missing key or an empty translation returns the key as it was
		// passed in.
		string key = key0.Replace ("\n", "\\n");
		
		GetInstance();
		
		if (key != null && textTable != null && textTable.ContainsKey(key)) {
			
			string textvalue = (string)textTable [key];
			if (textvalue.Length > 0) {
				return textvalue.Replace ("\\n", "\n");
			}
		}
		return key0;
	}
	/// <summary>
	/// lng is never read; this overload behaves like the one-argument version.
	/// </summary>
	public static string GetText (string key0, string lng)
	{
		string key = key0.Replace ("\n", "\\n");

		GetInstance();

		if (key != null && textTable != null && textTable.ContainsKey(key)) {		
			string textvalue = (string)textTable [key];
			if (textvalue.Length > 0) {
				return textvalue.Replace ("\\n", "\n");
			}
		}
		return key0;
	}
}
