/*
 * Drives the main menu scene: it switches between menu panels, runs a black fade between them,
 * animates the title letters and handles the Android back key. Screen changes are two-step: the
 * set* and loadGame* handlers only record nextScreen and start the fade. updateFade then calls
 * setcurrentScreen once the overlay is opaque, and fades back out. Start runs its one-time launch
 * work only on the first menu load of a session, tracked by VarsManager2.Instance.splash. Player
 * progress, purchases and the chosen animal are read from PlayerPrefs keys, and tracking and the
 * PluginScript features go through its singleton.
 */
using UnityEngine;
using AndroidPlugin;

public class MenusManager : MonoBehaviour {

	public GameObject panelSPLASH;
	public GameObject panelHOME;
	public GameObject panelSETTINGS;
	public GameObject panelMODES;
	public GameObject panelACHIEVEMENTS;
	public GameObject panelLEVELS;
	public GameObject panelSHOP;
	public GameObject panelDIALOG;
	public GameObject panelAchiev;
	/// <summary>
	/// Screen identifiers compared against currentScreen and nextScreen. Being public fields, Unity
	/// serializes them, so values set in the Inspector replace these initializers, and every
	/// identifier must stay distinct.
	/// </summary>
	public int SPLASH=0;
	public int HOME=1;
	public int SETTINGS=2;
	public int MODES=3;
	public int ACHIEVEMENTS=4;
	public int LEVELS=5;
	public int SHOP=6;
	public int CHALLENGE=7;
	public int SURVIVAL=9;
	public int ASKQUIT=10;
	public GameObject btnRetourAchiev;
	public GameObject btnRetourLevels;
	public GameObject btnRetourModes;
	public GameObject btnRetourSettings;
	public GameObject btnRetourShop;
	
	public GameObject btnRestore;
	public GameObject btnGameCenter;
	public GameObject btnSurvival;
	public GameObject panelInfoUnlock;
	public GameObject btnAppOfTheDayAndroid;
	public GameObject btnAppOfTheDayIOS;
	
	private static MenusManager instance = null;
	
	public UISprite spriteLetterN;
	public UISprite spriteLetterI;
	public UISprite spriteLetterM;
	public UISprite spriteLetterA2;
	public UISprite spriteLetterL;
	public UISprite spriteLetterS;
	public UITexture spriteLetterA;
	
	public UISprite spriteElephant;
	public UISprite spritePanther;
	public UISprite spritePingouin;
	public UISprite spriteLion;
	public UISprite spritePanda;
	public UISprite spriteGirafe;
	
	public UISprite spriteElephantStroke;
	public UISprite spritePantherStroke;
	public UISprite spritePingouinStroke;
	public UISprite spriteLionStroke;
	public UISprite spritePandaStroke;
	public UISprite spriteGirafeStroke;
	
	public UISprite spriteMedailleLeft;
	public UISprite spriteMedailleRight;
	
	public UILabel labelBestSurvial;
	
	public GameObject checkboxMusic;
	public GameObject checkboxSFX;
	public GameObject checkboxVibrate;

	void Start()
	{
		// The first branch runs only on the first menu load of a session because it sets splash to
		// true. Both branches start with fadeBlack at 1, so the scene fades in from black.
		if(!VarsManager2.Instance.splash)
		{
			setcurrentScreen(HOME);
			fadeBlack=1;
			fadeBlackSens=false;
			VarsManager2.Instance.splash=true;
			
			
			
			
			// Counts launches across sessions. The counter is compared for exact equality, so each
			// launch achievement (27, 28, 29) is shown only on the launch that hits 10, 50 or 100.
			PlayerPrefs.SetInt("nbrLaunch",PlayerPrefs.GetInt("nbrLaunch")+1);
			
			PlayerPrefs.Save();
			
			if(PlayerPrefs.GetInt("nbrLaunch")==10)
			{
				panelAchiev.SetActiveRecursively(true);
				panelAchiev.GetComponent<AchievViewer>().setAchiev(27);
			}
			if(PlayerPrefs.GetInt("nbrLaunch")==50)
			{
				panelAchiev.SetActiveRecursively(true);
				panelAchiev.GetComponent<AchievViewer>().setAchiev(28);
			}
			if(PlayerPrefs.GetInt("nbrLaunch")==100)
			{
				panelAchiev.SetActiveRecursively(true);
				panelAchiev.GetComponent<AchievViewer>().setAchiev(29);
			}
			
			
			// Owning any of shop items 16 to 19 turns off PluginScript's pub flag. Items 16 to 18
			// each mark their own group of achievement keys as done, and item 19 marks all three
			// groups.
			if(PlayerPrefs.HasKey("itemShop_16")||PlayerPrefs.HasKey("itemShop_17")||PlayerPrefs.HasKey("itemShop_18")||PlayerPrefs.HasKey("itemShop_19"))
			{
				PluginScript.Instance.pub=false;
			}
			
			if(PlayerPrefs.HasKey("itemShop_16")||PlayerPrefs.HasKey("itemShop_19"))
			{
				PlayerPrefs.SetInt("achiev15",1);
				PlayerPrefs.SetInt("achiev16",1);
				PlayerPrefs.SetInt("achiev17",1);
				PlayerPrefs.SetInt("achiev18",1);
				PlayerPrefs.SetInt("achiev19",1);
				
				PlayerPrefs.SetInt("achiev41",1);
				PlayerPrefs.SetInt("achiev42",1);
				PlayerPrefs.SetInt("achiev43",1);
				PlayerPrefs.SetInt("achiev44",1);
				PlayerPrefs.SetInt("achiev45",1);
				PlayerPrefs.SetInt("achiev46",1);
			}
			
			if(PlayerPrefs.HasKey("itemShop_17")||PlayerPrefs.HasKey("itemShop_19"))
			{
				PlayerPrefs.SetInt("achiev4",1);
				PlayerPrefs.SetInt("achiev5",1);
				PlayerPrefs.SetInt("achiev6",1);
				PlayerPrefs.SetInt("achiev7",1);
				PlayerPrefs.SetInt("achiev8",1);
				PlayerPrefs.SetInt("achiev9",1);
				PlayerPrefs.SetInt("achiev10",1);
				PlayerPrefs.SetInt("achiev11",1);
			}
			
			if(PlayerPrefs.HasKey("itemShop_18")||PlayerPrefs.HasKey("itemShop_19"))
			{
				PlayerPrefs.SetInt("achiev2",1);
				PlayerPrefs.SetInt("achiev3",1);
			}
			PlayerPrefs.Save();
			
			PluginScript.Instance.showPromo();
			
		}
		else
		{
			// On later menu loads, such as a return from the game scene, the screen stored in
			// VarsManager2.Instance.home is shown instead of HOME.
			setcurrentScreen(VarsManager2.Instance.home);
			fadeBlack=1;
			fadeBlackSens=false;
		}
		
		loadCheckBox();
		
		// The restore and leaderboard buttons are removed outright, so setRestore and
		// openGameCenter cannot be reached from them in this scene.
		Destroy(btnRestore);
		Destroy(btnGameCenter);
		
		// Restarts the title letter animation. updateLetters grows it only while HOME is showing
		// and the fade has ended.
		scaleLetters=0;
	}
	
	/// <summary>
	/// Called by name, presumably through a message, since nothing here calls it. While the flag is
	/// set, Update ignores the Escape key.
	/// </summary>
	private void ZALRIVIAListOpen()
	{
		zalriviaIsOpen=true;
	}
	
	private void ZALRIVIAListClose()
	{
		zalriviaIsOpen=false;
	}

	public int currentScreen=0;
	
	public GameObject spriteFade;
	/// <summary>
	/// Opacity of the fade overlay. It climbs to 1.1 when going to a new screen, or is capped at
	/// 0.75 behind the quit dialog.
	/// </summary>
	float fadeBlack=0;
	/// <summary>
	/// True while fading toward black. False while fading back to clear.
	/// </summary>
	bool fadeBlackSens=false;
	int nextScreen=0;
	float scaleLetters=0;
	
	public bool zalriviaIsOpen=false;
	
	void Update()
	{
		updateFade();
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape is ignored while the plugin list is open. That list reports itself through
			// ZALRIVIAListOpen and ZALRIVIAListClose.
			if(zalriviaIsOpen)
				return;
			
			
			
			// Back key routing: HOME opens the quit dialog (type 3). The dialog closes on a second
			// press. The four sub-screens go back HOME, and LEVELS goes back to MODES. During a
			// fade, currentScreen still holds the old screen, so that screen's rule applies.
			if(currentScreen==HOME)
			{
				panelDIALOG.SetActiveRecursively(true);
				panelDIALOG.GetComponent<scriptDialog>().showDialog(BaseTextManager.GetText("quit"),3);
				currentScreen=ASKQUIT;
				VarsManager2.HidePub();
				VarsManager2.ShowPub(1);
			}
			else if(currentScreen==ASKQUIT)
			{
				closeDIALOG();
			}
			else if(currentScreen==ACHIEVEMENTS||currentScreen==MODES||currentScreen==SETTINGS||currentScreen==SHOP)
			{
				setHOME();
			}
			else if(currentScreen==LEVELS)
			{
				setMODES();
			}
		}
		
		updateLetters();
	}
	
	void updateLetters()
	{
		float s=1;
		float maxScale=90;
		if(scaleLetters<10&&currentScreen==HOME&&fadeBlack<=0)
			scaleLetters+=5*Time.deltaTime;
		s=scaleLetters;
		if(s>1)s=1;
		if(s<0)s=0;
		
		
		// The z scale is copied from this manager's own transform, not from the letter's
		// transform.
		spriteLetterA.transform.localScale=new Vector3(s*maxScale,s*maxScale,transform.localScale.z);
		
		s=scaleLetters-0.5f;
		if(s>1)s=1;
		if(s<0)s=0;
		spriteLetterN.transform.localScale=new Vector3(s*maxScale,s*maxScale,transform.localScale.z);
		
		s=scaleLetters-1;
		if(s>1)s=1;
		if(s<0)s=0;
		spriteLetterI.transform.localScale=new Vector3(s*maxScale,s*maxScale,transform.localScale.z);
		
		s=scaleLetters-1.5f;
		if(s>1)s=1;
		if(s<0)s=0;
		spriteLetterM.transform.localScale=new Vector3(s*maxScale,s*maxScale,transform.localScale.z);
		
		s=scaleLetters-2f;
		if(s>1)s=1;
		if(s<0)s=0;
		spriteLetterA2.transform.localScale=new Vector3(s*maxScale,s*maxScale,transform.localScale.z);
		
		s=scaleLetters-2.5f;
		if(s>1)s=1;
		if(s<0)s=0;
		spriteLetterL.transform.localScale=new Vector3(s*maxScale,s*maxScale,transform.localScale.z);
		
		s=scaleLetters-3f;
		if(s>1)s=1;
		if(s<0)s=0;
		spriteLetterS.transform.localScale=new Vector3(s*maxScale,s*maxScale,transform.localScale.z);
	}
	
	void updateFade()
	{
		// The screen is swapped only once the overlay is fully opaque, so the panel change is
		// hidden. Clearing fadeBlackSens first makes the swap happen once; after that the overlay
		// fades out.
		if(fadeBlack>=1.1f&&fadeBlackSens)
		{
			fadeBlackSens=false;
			setcurrentScreen(nextScreen);
		}
		
		// While the quit dialog is up, the overlay rises to 0.75 and stays there, dimming the menu
		// without fully hiding it. closeDIALOG then sets the screen back to HOME so the normal
		// fade-out resumes.
		if(currentScreen==ASKQUIT)
		{
			fadeBlack+=5*Time.deltaTime;
			if(fadeBlack>=0.75f)fadeBlack=0.75f;
		}
		else if(fadeBlackSens&&fadeBlack<1.1f)
		{
			// At 5 per second, a fade-in from 0 reaches 1.1 in about 0.22 s.
			fadeBlack+=5*Time.deltaTime;
		}
		else if(!fadeBlackSens&&fadeBlack>0)
		{
			fadeBlack-=5*Time.deltaTime;
		}
		
		spriteFade.GetComponent<UISprite>().alpha=fadeBlack;
		
	}
	
	/// <summary>
	/// A null button means no level was chosen, so level 0 of world 0 is used. Otherwise the
	/// Item_levels component on the clicked button supplies both values.
	/// </summary>
	public void loadGameScene(GameObject button)
	{
		if(button==null)
		{
			VarsManager2.Instance.level=0;
			VarsManager2.Instance.world=0;
		}
		else
		{
			VarsManager2.Instance.level=button.GetComponent<Item_levels>().index;
			VarsManager2.Instance.world=button.GetComponent<Item_levels>().world;
		}
		SoundManager.Instance.playSound(SoundType.Bouton);
		fadeBlack=0;
		fadeBlackSens=true;
		nextScreen=CHALLENGE;
		VarsManager2.HidePub();
	}
	
	public void loadGameSurvival()
	{
		SoundManager.Instance.playSound(SoundType.Bouton);
		fadeBlack=0;
		fadeBlackSens=true;
		nextScreen=SURVIVAL;
		VarsManager2.HidePub();
	}
	
	/*
 	*************************
 	********REDIRECTION******
 	*************************
 	*/
	
	public void setcurrentScreen(int s)
	{
		// Deactivates every screen panel first, so at most one is active afterward. panelDIALOG
		// and panelAchiev are not touched here.
		panelSPLASH.SetActiveRecursively(false);
		panelHOME.SetActiveRecursively(false);
		panelSETTINGS.SetActiveRecursively(false);
		panelMODES.SetActiveRecursively(false);
		panelACHIEVEMENTS.SetActiveRecursively(false);
		panelLEVELS.SetActiveRecursively(false);
		panelSHOP.SetActiveRecursively(false);
		currentScreen=s;
		if(s==SPLASH)
		{
			panelSPLASH.SetActiveRecursively(true);
		}
		else if(s==HOME)
		{
			PluginScript.Instance.track("/menu/home");
			VarsManager2.Instance.computeBuySomething();
			panelHOME.SetActiveRecursively(true);
			loadAnimauxHome();
			
			if(PlayerPrefs.HasKey("achiev40"))
			{
				spriteMedailleLeft.gameObject.active=true;
				spriteMedailleRight.gameObject.active=true;
			}
			else
			{
				spriteMedailleLeft.gameObject.active=false;
				spriteMedailleRight.gameObject.active=false;
			}
			
			// With no stored choice, 1 is passed, but setAnimal still reduces it to 0 because the
			// key is missing.
			setAnimal(PlayerPrefs.GetInt("selectedAni",1));
		}
		else if(s==SETTINGS)
		{
			PluginScript.Instance.track("/menu/settings");
			panelSETTINGS.SetActiveRecursively(true);
			VarsManager2.HidePub();
			VarsManager2.ShowPub(0);
		}
		else if(s==MODES)
		{
			PluginScript.Instance.track("/menu/modes");
			panelMODES.SetActiveRecursively(true);
			float bestdist=PlayerPrefs.GetFloat("bestDistance");
			// A stored best distance of 0, which is also what GetFloat returns when the key is
			// missing, is shown as "---".
			if(bestdist==0)
			{
				labelBestSurvial.text="---";
			}
			else
			{
				labelBestSurvial.text=""+bestdist;
			}
			// Survival mode is unlocked by the presence of the lvl_0_19 key. When it is missing,
			// the button is disabled and the unlock hint is shown instead.
			if(PlayerPrefs.HasKey("lvl_0_19"))
			{
				btnSurvival.GetComponent<UIButton>().isEnabled=true;
				panelInfoUnlock.SetActiveRecursively(false);
			}
			else
			{
				btnSurvival.GetComponent<UIButton>().isEnabled=false;
				panelInfoUnlock.SetActiveRecursively(true);
			}
			VarsManager2.HidePub();
			VarsManager2.ShowPub(1);
		}
		else if(s==ACHIEVEMENTS)
		{
			PluginScript.Instance.track("/menu/achievements");
			AchievLoader.Instance.updateAchievs();
			panelACHIEVEMENTS.SetActiveRecursively(true);
			VarsManager2.HidePub();
		}
		else if(s==LEVELS)
		{
			PluginScript.Instance.track("/menu/levels");
			panelLEVELS.SetActiveRecursively(true);
			// Whenever lvl_0_19 exists, achievement 1 is shown again each time LEVELS opens.
			if(PlayerPrefs.HasKey("lvl_0_19"))
			{
				panelAchiev.SetActiveRecursively(true);
				panelAchiev.GetComponent<AchievViewer>().setAchiev(1);
			}
			VarsManager2.HidePub();
			VarsManager2.ShowPub(0);
			LevelsLoader.Instance.repoItems();
		}
		else if(s==SHOP)
		{
			PluginScript.Instance.track("/menu/shop");
			panelSHOP.SetActiveRecursively(true);
			ShopManager.Instance.setGridShop(PlayerPrefs.GetInt("lastPanelShop"));
			VarsManager2.HidePub();
		}
		
		else if(s==CHALLENGE)
		{
			VarsManager2.Instance.loadScene=0;
			// Both game modes go through the loading scene. Survival is marked by level -1.
			Application.LoadLevel("scene_loading");
		}
		
		else if(s==SURVIVAL)
		{
			VarsManager2.Instance.level=-1;
			VarsManager2.Instance.loadScene=0;
			Application.LoadLevel("scene_loading");
		}
	}
	
	public void setHOME(){
		SoundManager.Instance.playSound(SoundType.Bouton);
		VarsManager2.Instance.computeBuySomething();
		fadeBlack=0;
		fadeBlackSens=true;
		nextScreen=HOME;
		VarsManager2.HidePub();
	}
	
	public void setSETTINGS(){
		SoundManager.Instance.playSound(SoundType.Bouton);
		fadeBlack=0;
		fadeBlackSens=true;
		nextScreen=SETTINGS;
	}
	
	public void setMODES(){
		SoundManager.Instance.playSound(SoundType.Bouton);
		// A player with no lvl_0_0 key skips the modes screen and goes straight into the first
		// level through loadGameScene(null).
		if(!PlayerPrefs.HasKey("lvl_0_0"))
		{	
			loadGameScene(null);
		}
		else
		{
			fadeBlack=0;
			fadeBlackSens=true;
			nextScreen=MODES;
		}
		VarsManager2.HidePub();
	}
	
	public void setACHIEVEMENTS(){
		SoundManager.Instance.playSound(SoundType.Bouton);
		fadeBlack=0;
		fadeBlackSens=true;
		nextScreen=ACHIEVEMENTS;
	}
	
	public void setLEVELS(){
		SoundManager.Instance.playSound(SoundType.Bouton);
		fadeBlack=0;
		fadeBlackSens=true;
		nextScreen=LEVELS;
		VarsManager2.HidePub();
	}
	
	public void setSHOP(){
		SoundManager.Instance.playSound(SoundType.Bouton);
		fadeBlack=0;
		fadeBlackSens=true;
		nextScreen=SHOP;
	}
	
	public void loadCheckBox()
	{
		// Routes each checkbox's click messages to SaveManager's GameObject, then sets each box to
		// match the stored music, sound and vibration flags.
		checkboxMusic.GetComponent<UIButtonMessage>().target = SaveManager.Instance.gameObject;
		checkboxSFX.GetComponent<UIButtonMessage>().target = SaveManager.Instance.gameObject;
		checkboxVibrate.GetComponent<UIButtonMessage>().target = SaveManager.Instance.gameObject;
		
		if(SaveManager.Instance.music)
		{
			checkboxMusic.GetComponent<UICheckbox>().isChecked=true;
		}
		else
		{
			checkboxMusic.GetComponent<UICheckbox>().isChecked=false;
		}
		
		if(SaveManager.Instance.sound)
		{
			checkboxSFX.GetComponent<UICheckbox>().isChecked=true;
		}
		else
		{
			checkboxSFX.GetComponent<UICheckbox>().isChecked=false;
		}
		
		if(SaveManager.Instance.vibration)
		{
			checkboxVibrate.GetComponent<UICheckbox>().isChecked=true;
		}
		else
		{
			checkboxVibrate.GetComponent<UICheckbox>().isChecked=false;
		}
		
	}
	
	public void goFb(){
		SoundManager.Instance.playSound(SoundType.Bouton);
		Application.OpenURL("https://www.facebook.com/ExampleGameStudio");
	}
	
	public void setMore(){
		SoundManager.Instance.playSound(SoundType.Bouton);
		PluginScript.Instance.showMoreGames();
	}
	
	public void setFeedback(){
		SoundManager.Instance.playSound(SoundType.Bouton);
		Application.OpenURL("https://docs.google.com/spreadsheet/viewform?formkey=YOUR_FORM_KEY");
	}
	
	public void setShare(){
		SoundManager.Instance.playSound(SoundType.Bouton);
		
		string content=BaseTextManager.GetText("Share");
		// Fills the share text's %1s with the app name and %2s with PluginScript's googlshare
		// value, which is also passed on as the share link.
		content=content.Replace("%1s",BaseTextManager.GetText("app_name"));
		content=content.Replace("%2s",PluginScript.Instance.googlshare);
		
		PluginScript.Instance.share(content,BaseTextManager.GetText("app_name"),BaseTextManager.GetText("app_name"),PluginScript.Instance.googlshare);
	}
	
	public void closeDIALOG()
	{
		SoundManager.Instance.playSound(SoundType.Bouton);
		panelDIALOG.GetComponent<scriptDialog>().closeDialog();
		VarsManager2.HidePub();
		// Returning to HOME and clearing fadeBlackSens lets updateFade drop the 0.75 overlay back
		// to clear.
		currentScreen=HOME;
		fadeBlackSens=false;
	}
	

	
	public void setAbout()
	{
		SoundManager.Instance.playSound(SoundType.Bouton);
		
		string about = BaseTextManager.GetText("aboutAndroid");
		// Fills the two placeholders of the about text with a version number and a change-log
		// string, then passes it to Zalrivia.showAbout.
		about=about.Replace("%1s","1.0.1");
		about=about.Replace("%2s","V1.0.1 2013-06-27<br />- 100 new levels !<br />- Translated in Danish, German, Hungarian, Japanese, Korean, Norwegian, Polish, Portuguese-Brazilian, Romanian, Russian and Chinese ! Many thanks to our wonderful translators.<br /><br />V1.0.0 2012-12-19<br />- First Release");
		AndroidPlugin.Zalrivia.showAbout("animals",about);
	}
	
	public void yesDIALOG()
	{
		SoundManager.Instance.playSound(SoundType.Bouton);
		// Only dialog type 3, the quit prompt opened from Update, closes the application. Other
		// types do nothing here.
		if(panelDIALOG.GetComponent<scriptDialog>().getTypeDialog()==3)
		{
			Application.Quit();
		}
		
	}
	
	private void openGameCenter(){
		PluginScript.Instance.showLeaderboardAchievements();
	}
	
	
	/// <summary>
	/// Each animal sprite is shown only when its shop item (8 to 12) is owned. The lion sprite is
	/// not toggled here.
	/// </summary>
	private void loadAnimauxHome()
	{
		if(PlayerPrefs.HasKey("itemShop_8"))
		{
			spritePanda.gameObject.active=true;
		}
		else
		{
			spritePanda.gameObject.active=false;
		}
		
		if(PlayerPrefs.HasKey("itemShop_9"))
		{
			spriteElephant.gameObject.active=true;
		}
		else
		{
			spriteElephant.gameObject.active=false;
		}
		
		if(PlayerPrefs.HasKey("itemShop_10"))
		{
			spritePanther.gameObject.active=true;
		}
		else
		{
			spritePanther.gameObject.active=false;
		}
		
		if(PlayerPrefs.HasKey("itemShop_11"))
		{
			spriteGirafe.gameObject.active=true;
		}
		else
		{
			spriteGirafe.gameObject.active=false;
		}
		
		if(PlayerPrefs.HasKey("itemShop_12"))
		{
			spritePingouin.gameObject.active=true;
		}
		else
		{
			spritePingouin.gameObject.active=false;
		}
	}
	
	/// <summary>
	/// Each select handler passes a selection only when the matching shop item is owned. The lion
	/// needs no item. Indexes: 1 lion, 2 panda, 3 elephant, 4 panther, 5 girafe, 6 pingouin.
	/// </summary>
	public void selectElephant()
	{
		if(PlayerPrefs.HasKey("itemShop_9"))
		{
			setAnimal(3);
		}
	}
	public void selectPanther()
	{
		if(PlayerPrefs.HasKey("itemShop_10"))
		{
			setAnimal(4);
		}
	}
	public void selectPingouin()
	{
		if(PlayerPrefs.HasKey("itemShop_12"))
		{
			setAnimal(6);
		}
	}
	
	public void selectLion()
	{
			setAnimal(1);
	}
	public void selectPanda()
	{
		if(PlayerPrefs.HasKey("itemShop_8"))
		{
			setAnimal(2);
		}
	}
	public void selectGirafe()
	{
		if(PlayerPrefs.HasKey("itemShop_11"))
		{
			setAnimal(5);
		}
	}
	
	public void setAnimal(int index)
	{
		// With no stored selection, the index is forced to 0. That clears every highlight stroke
		// and skips the save below, whatever index was passed.
		if(!PlayerPrefs.HasKey("selectedAni"))
		{
			index=0;
		}
		
		if(index==1)
		{
			// The tracking event is sent only when the choice differs from the stored one, so
			// redrawing HOME with the same animal sends nothing.
			if(PlayerPrefs.GetInt("selectedAni",0)!=index)
			{
			PluginScript.Instance.track("/selectAni/lion");
			}
			spriteLionStroke.gameObject.active=true;
		}
		else
		{
			spriteLionStroke.gameObject.active=false;
		}
		
		if(index==2)
		{
			if(PlayerPrefs.GetInt("selectedAni",0)!=index)
			{
			PluginScript.Instance.track("/selectAni/panda");
			}
			spritePandaStroke.gameObject.active=true;
		}
		else
		{
			spritePandaStroke.gameObject.active=false;
		}
		
		if(index==3)
		{
			if(PlayerPrefs.GetInt("selectedAni",0)!=index)
			{
			PluginScript.Instance.track("/selectAni/elephant");
			}
			spriteElephantStroke.gameObject.active=true;
		}
		else
		{
			spriteElephantStroke.gameObject.active=false;
		}
		
		if(index==4)
		{
			if(PlayerPrefs.GetInt("selectedAni",0)!=index)
			{
			PluginScript.Instance.track("/selectAni/panther");
			}
			spritePantherStroke.gameObject.active=true;
		}
		else
		{
			spritePantherStroke.gameObject.active=false;
		}
		
		if(index==5)
		{
			if(PlayerPrefs.GetInt("selectedAni",0)!=index)
			{
			PluginScript.Instance.track("/selectAni/girafe");
			}
			spriteGirafeStroke.gameObject.active=true;
		}
		else
		{
			spriteGirafeStroke.gameObject.active=false;
		}
		
		if(index==6)
		{
			if(PlayerPrefs.GetInt("selectedAni",0)!=index)
			{
			PluginScript.Instance.track("/selectAni/pingouin");
			}
			spritePingouinStroke.gameObject.active=true;
		}
		else
		{
			spritePingouinStroke.gameObject.active=false;
		}
		
		if(index!=0)
		{
		PlayerPrefs.SetInt("selectedAni",index);
		PlayerPrefs.Save();
		}
	}
	
	public void setRestore(){
		// The shop's in-app handler is attached before the restore request so that restored
		// transactions reach ShopManager.OnInApp.
		PluginScript.Instance.InAppTransaction += ShopManager.Instance.OnInApp;
		PluginScript.Instance.restorePurchases();
		PluginScript.Instance.track("/menu/settings/restore");
	}
	void Awake() {
		// The static instance is set in Awake, so other scripts can use it from their Start. If
		// several managers exist, the last one to wake is kept.
		instance = this;
	}
	
	public static MenusManager Instance{
		get{
			return instance;
		}	
	}
}
