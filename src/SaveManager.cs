/*
 * Keeps the game's settings and progress in PlayerPrefs and reconciles them with a cloud copy
 * through PluginScript. One persistent instance loads the audio flags at Start, refreshes the menu
 * check boxes and starts the music. It then hooks the cloud callbacks and pushes the stored
 * progress keys. Incoming cloud values only ever raise local values; when the cloud holds less,
 * the local set is sent back once the sync finishes.
 */
using UnityEngine;
using System;

using Ionic.Zip;


public class SaveManager : MonoBehaviour
{
	/// <summary>
	/// When true, Start erases all PlayerPrefs first, so every setting falls back to its default in
	/// load.
	/// </summary>
	public bool deleteAll = false;
	
	// Variable de static pour la classe
	private static SaveManager instance = null;
	public static SaveManager Instance { get { return instance; } }

	private int _puzzlePackMax = 10;
	private int _puzzleLevelMax = 20;

	public bool music{
		get{ return _music; }
		set{ 
			_music = value; 
			PlayerPrefs.SetInt("music",(_music)?1:0);
			PlayerPrefs.Save();
		}
	}
	
	public bool sound{
		get{ return _sound; }
		set{ 
			_sound = value; 
			PlayerPrefs.SetInt("sound",(_sound)?1:0);
			PlayerPrefs.Save();
		}
	}
	
	public bool vibration{
		get{ return _vibration; }
		set{ 
			_vibration = value; 
			PlayerPrefs.SetInt("vibration",(_vibration)?1:0);
			PlayerPrefs.Save();
		}
	}
	
	public bool sfxGame{
		get{ return _sfxGame; }
		set{ 
			_sfxGame = value; 
			PlayerPrefs.SetInt("sfxGame",(_sfxGame)?1:0);
			PlayerPrefs.Save();
		}
	}

	public int puzzlePackMax{
		get{
			return _puzzlePackMax;	
		}
	}

	public int puzzleLevelMax{
		get{
			return _puzzleLevelMax;	
		}
	}

	private bool _music;
	private bool _sound;
	private bool _vibration;
	private bool _sfxGame;
	
	/// <summary>
	/// The first instance stays and survives scene loads; any later copy destroys itself and its
	/// GameObject, so Instance keeps pointing at the survivor.
	/// </summary>
	private void Awake() {
		if(instance != null && instance != this) {
			Destroy(this);
			Destroy(gameObject);
			return ;
		} else {
			instance = this;
		}
		DontDestroyOnLoad(this);
	}
	
	/// <summary>
	/// Set by onCloudChange when a cloud value is lower than the local one, and cleared by
	/// onCloudFinish after it resends everything.
	/// </summary>
	private bool cloudToSend = false;
	
	// Use this for initialization
	void Start ()
	{
		if(deleteAll){
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
		}
		
		// load must run before loadCheckBox so the check boxes show the stored settings.
		load ();
		MenusManager.Instance.loadCheckBox ();
		SoundManager.Instance.playMusic(SoundType.Music,0);

		if(!PlayerPrefs.HasKey("laTune")){
			PlayerPrefs.SetInt("laTune",0);
			PlayerPrefs.Save();
		}
		
		// The handlers are attached before initCloud is called, so any change it reports reaches
		// them.
		PluginScript.Instance.CloudChange += onCloudChange;
		PluginScript.Instance.CloudFinish += onCloudFinish;
		PluginScript.Instance.initCloud ();
		setCloudAnimals();		
	}
	
	/// <summary>
	/// Pushes shop items 0 to 19, levels 0 to 19 of each world and achievements 0 to 39; keys never
	/// written locally are skipped.
	/// </summary>
	public void setCloudAnimals(){
		for(int i=0;i<20;i++){
			if(PlayerPrefs.HasKey("itemShop_"+i)){
				PluginScript.Instance.saveIntForCloudIOS("itemShop_"+i,PlayerPrefs.GetInt("itemShop_"+i,0));
			}
		}
		for(int i=0;i<VarsManager2.Instance.NBWORLD;i++){
			for(int j=0;j<20;j++){
				string key = "lvl_" + i + "_" + j;
				if(PlayerPrefs.HasKey(key)){
					PluginScript.Instance.saveIntForCloudIOS(key,PlayerPrefs.GetInt("lvl_"+ i + "_" + j,0));
				}
			}
		}
		for(int i=0;i<40;i++){
			if(PlayerPrefs.HasKey("achiev"+i)){
				PluginScript.Instance.saveIntForCloudIOS("achiev"+i,PlayerPrefs.GetInt("achiev"+i,0));
			}
		}
	}
	
	public void load(){
		// With no stored key, music, sound and sfxGame start on and vibration starts off.
		_music = PlayerPrefs.GetInt("music",1)==1;
		_sound = PlayerPrefs.GetInt("sound",1)==1;
		_vibration = PlayerPrefs.GetInt("vibration",0)==1;
		_sfxGame = PlayerPrefs.GetInt("sfxGame",1)==1;
	}
	
	/// <summary>
	/// keyvalue is "key/value", so "lvl_2_5/3" gives key lvl_2_5 and value 3. A higher cloud value
	/// overwrites the local one, a lower one sets cloudToSend, and an equal one changes nothing. A
	/// value that is not an integer makes int.Parse throw.
	/// </summary>
	private void onCloudChange(string keyvalue){
		int nb = 0;
		string[] pieces = keyvalue.Split('/');
		switch(pieces[0]){
		case "laTune":
			nb = int.Parse(pieces[1]);
			if(nb>PlayerPrefs.GetInt("laTune",0)){
				PlayerPrefs.SetInt("laTune",nb);
			}else if (nb<PlayerPrefs.GetInt("laTune",0)){
				cloudToSend =true;
			}
			break;
		case "bestDistance":	
			nb = int.Parse(pieces[1]);
			// bestDistance is stored as a float while the cloud value arrives as an integer.
			if(nb>PlayerPrefs.GetFloat("bestDistance",0)){
				PlayerPrefs.SetFloat("bestDistance",nb);
			}else if(nb<PlayerPrefs.GetFloat("bestDistance",0)){
				cloudToSend =true;
			}
			break;
		case "bestSurvival":
			nb = int.Parse(pieces[1]);
			if(nb>PlayerPrefs.GetInt("bestSurvival",0)){
				PlayerPrefs.SetInt("bestSurvival",nb);
			}else if(nb<PlayerPrefs.GetInt("bestSurvival",0)){
				cloudToSend =true;
			}
			break;
		default:
			string key = pieces[0];
			nb = int.Parse(pieces[1]);
			if(key.StartsWith("lvl_")){
				// A level won with no star is stored as 0, so a missing key takes it too.
				if(!PlayerPrefs.HasKey(key) || nb>PlayerPrefs.GetInt(key)){
					PlayerPrefs.SetInt(key,nb);
				}else if(nb<PlayerPrefs.GetInt(key)){
					cloudToSend =true;
				}
			}else if(key.StartsWith("itemShop_")){
				// A missing key reads as 0, so a cloud value of 0 creates no entry here.
				if(nb>PlayerPrefs.GetInt(key)){
					PlayerPrefs.SetInt(key,nb);
				}else if(nb<PlayerPrefs.GetInt(key)){
					cloudToSend =true;
				}
				
			}else if(key.StartsWith("achiev")){
				if(nb>PlayerPrefs.GetInt(key)){
					PlayerPrefs.SetInt(key,nb);
				}else if(nb<PlayerPrefs.GetInt(key)){
					cloudToSend =true;
				}
				
			}
			break;
		}
	
		
		PlayerPrefs.Save();
		// The shop and level views are refreshed only while the menu scene is loaded.
		if("scene_menu".Equals(Application.loadedLevelName)){
			ShopManager.Instance.updateLabelTune();
			ShopManager.Instance.refreshItems();
			LevelsLoader.Instance.loadItem();
		}
	}
	
	private void onCloudFinish(){
		if(cloudToSend){		
			PluginScript.Instance.saveIntForCloudIOS("laTune",PlayerPrefs.GetInt("laTune"));
			// The float distance is truncated, so 123.9 is sent as 123.
			PluginScript.Instance.saveIntForCloudIOS("bestDistance",(int)PlayerPrefs.GetFloat("bestDistance"));
			PluginScript.Instance.saveIntForCloudIOS("bestSurvival",PlayerPrefs.GetInt("bestSurvival"));
			
			for(int k=0;k<20;k++){
				if(PlayerPrefs.HasKey("itemShop_"+k)){
					PluginScript.Instance.saveIntForCloudIOS("itemShop_"+k,PlayerPrefs.GetInt("itemShop_"+k,0));
				}
			}
			
			for(int k=0;k<40;k++){
				if(PlayerPrefs.HasKey("achiev"+k)){
					PluginScript.Instance.saveIntForCloudIOS("achiev"+k,PlayerPrefs.GetInt("achiev"+k,0));
				}
			}
			
			for(int i=0;i<VarsManager2.Instance.NBWORLD;i++){
				for(int j=0;j<20;j++){
					string key = "lvl_" + i + "_" + j;
					if(PlayerPrefs.HasKey(key)){
						PluginScript.Instance.saveIntForCloudIOS(key,PlayerPrefs.GetInt("lvl_"+ i + "_" + j,0));
					}
				}
			}
			
			cloudToSend = false;
		}
	}
	
	/// <summary>
	/// Turning music on also turns sfxGame on and restarts the music. The tracked path ends with
	/// the new value, for example "/menu/settings/setMusic/False".
	/// </summary>
	public void setMusic(){
		if(music == true){
			music = false;
			SoundManager.Instance.stopMusic (0);
		}else{
			music = true;
			sfxGame = true;
			SoundManager.Instance.playMusic(SoundType.Music,0);
		}
		PluginScript.Instance.track("/menu/settings/setMusic/"+music);
		MenusManager.Instance.loadCheckBox();
	}
	
	/// <summary>
	/// Turning sound on also turns sfxGame on and replays the music if music is enabled; turning it
	/// off only stores the flag.
	/// </summary>
	public void setSFX(){
		if(sound == true){
			sound = false;
		}else{
			sound = true;
			sfxGame = true;
			if(music == true){
				SoundManager.Instance.playMusic(SoundType.Music,0);
			}
		}
		PluginScript.Instance.track("/menu/settings/setSFX/"+sound);
		MenusManager.Instance.loadCheckBox();
	}
	
	/// <summary>
	/// Flips the stored vibration flag, logs the new value and refreshes the check boxes.
	/// </summary>
	public void setVibrate(){
		if(vibration == true){
			vibration = false;
		}else{
			vibration = true;
		}
		PluginScript.Instance.track("/menu/settings/setVibrate/"+vibration);
		MenusManager.Instance.loadCheckBox();
	}
}
