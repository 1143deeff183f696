/*
 * Runs one play scene of a vertical-scrolling level game: Start prepares pools and coin patterns,
 * init resets and rebuilds a run, and Update advances timers, scrolling, spawning and a status
 * machine each frame. Level data is read from a binary resource into itemsBook, and updateLevel
 * walks it by levelIndex as scrollYdone grows, spawning coins from text patterns, rocks and
 * platforms carrying prisons or animals. The animals in goAnimals decide the outcome: killAnimal
 * can lead to leGameOver, and reaching the level end with no status-1 animal left gives a win. End
 * states are first stored in nextStatus and only become gameStatus after timeFinish counts down,
 * after which the matching panel is shown. Survival mode instead chains random levels, accumulates
 * distanceSurvival and records best distance and score.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utils;

/// <summary>
/// Other scripts reach the single scene instance through the static Instance property, which Awake
/// sets.
/// </summary>
public class GameManager : MonoBehaviour
{
	public GameObject panelGAME;
	
	public GameObject panelPAUSE;	
	public GameObject panelSCORE;
	public GameObject panelDIALOG;
	public GameObject panelGAMEOVER;
	public GameObject panelWIN;
	public GameObject panelGAMEBUTTON;
	public GameObject panelRESULT;
	
	public GameObject panelCOFFRE;
	public GameObject panelAchiev;
	
	/// <summary>
	/// Set in Start when the shared level value is -1; it switches init, scrolling speed,
	/// end-of-level handling and the end screen (RESULT instead of GAMEOVER or WIN).
	/// </summary>
	public bool modeSurvival = false;
	
	/// <summary>
	/// Status codes for gameStatus and nextStatus. GAME is 0, the play state the scrolling objects
	/// test for.
	/// </summary>
	public int GAME = 0;
	/// <summary>
	/// Starts at -1, the same value as WAITPLAYER, until init sets WAITPLAYER explicitly.
	/// </summary>
	private int gameStatus = -1;
	/// <summary>
	/// -1 means no end is pending; once it holds GAMEOVER, WIN or RESULT, getDefilSpeed stops
	/// scrolling (unless boosted), leGameOver ignores further calls and Update applies it when
	/// timeFinish drops below zero.
	/// </summary>
	private int nextStatus = -1;
	public int WAITPLAYER = -1;
	public int GAMEOVER = 1;
	public int WIN = 2;
	public int PAUSE = 3;
	public int DIALOG = 4;
	public int RESULT = 5;
	public int COFFRE = 6;
	public int QUIT = 7;
	/// <summary>
	/// Written by setPAUSE and setDIALOGrating, restored by setRESUME and closeDIALOG.
	/// </summary>
	private int screentoResume;

	/// <summary>
	/// Layer containers whose children init destroys, except children tagged "pasSuppr".
	/// </summary>
	public GameObject panelA;
	public GameObject panelB;
	public GameObject panelC;
	public GameObject panelD;
	public GameObject panelDb;
	public GameObject panelE;
	public GameObject panelF;
	public GameObject panelG;

	public GameObject background;

	public GameObject prefabCurseur;
	public GameObject prefabBarreProgression;
	public GameObject prefabAnimal;
	public GameObject prefabPlayer;
	public GameObject prefabPiece;
	public GameObject prefabDecor;
	public GameObject prefabDecorText;
	public GameObject prefabDotEffet;
	public GameObject prefabRocher;
	public GameObject prefabPrison;
	public GameObject prefabPlatform;
	public GameObject prefabFeuille;
	public GameObject prefabBarrage;
	public GameObject prefabProgresseur;
	public GameObject prefabBarreFin;

	public GameObject goPlayer;
	[HideInInspector]
	public GameObject lastPiece=null;
	/// <summary>
	/// Most recent decor object in each of the four side columns; updateDecor reads their position
	/// and scale to chain the next piece above.
	/// </summary>
	public GameObject lastDecor1G=null;
	public GameObject lastDecor1D=null;
	public GameObject lastDecor2G=null;
	public GameObject lastDecor2D=null;
	public GameObject spriteBlank;
	public GameObject spriteBlank2;
	public GameObject spriteMusicSon;
	public GameObject panelPancarte;

	public UILabel labelBestDist;

	public GameObject panelStar;
	public GameObject prefabPetiteStar;

	/// <summary>
	/// Magnitudes of the left and top screen edges in world units, from computeLimWorld; used for
	/// side spawn positions and background scale.
	/// </summary>
	public float limMonde;
	public float limMondeV;
	[HideInInspector]
	public float scrollYdone;
	/// <summary>
	/// Grows at the same rate as scrollYdone but is only reset in init, so in survival it keeps
	/// counting across chained levels.
	/// </summary>
	public float distanceSurvival;
	private int score;
	private int gold;

	public GameObject labelDist;
	public GameObject labelGold;
	public GameObject goPieceDeco;
	public GameObject goButtonPause;
	public GameObject goButtonSonMusic;
	public GameObject goTextLevel;
	public GameObject goStarA;
	public GameObject goStarB;
	public GameObject goStarC;
	public GameObject spriteFade;
	/// <summary>
	/// Alpha of the fade sprite; with fadeBlackSens true it rises until a scene change, otherwise
	/// it falls and the sprite is hidden.
	/// </summary>
	private float fadeBlack = 1;
	private bool fadeBlackSens = false;

	public UILabel labelMiss;
	[HideInInspector]
	public UISprite spriteGrossePiece;
	private float ralentisseur;
	/// <summary>
	/// Flash alpha and its velocity, integrated in Update so the flash decays with growing speed.
	/// </summary>
	private float alphaBlank;
	private float alphaBlankVel;
	/// <summary>
	/// Seconds of storm left; tempeteSens is +1 or -1, chosen in setTempete.
	/// </summary>
	private float tempete;
	private float tempeteSens;
	private float  tempsFeuille;
	private float alphaBlank2;
	private bool fusee = false;
	/// <summary>
	/// Seconds of boost left; isFusee and getDefilSpeed test it.
	/// </summary>
	private float tempsFusee;
	public GameObject mBarrage;
	public GameObject mProgresseur;
	/// <summary>
	/// Delay before a pending nextStatus becomes gameStatus.
	/// </summary>
	private float timeFinish;

	public GameObject flecheG;
	public GameObject flecheD;

	/// <summary>
	/// Negative so that subtracting it times deltaTime makes scrollYdone grow, by 1.1 units per
	/// second at base speed.
	/// </summary>
	private float defilSpeed = -1.1f;

	public int bgID;
	public int bgSurival;
	public int levelIndex;
	public int levelIndexCount;
	/// <summary>
	/// Background textures; loadLevel indexes them with a value taken modulo 5.
	/// </summary>
	public Texture[] atlasBG = new Texture[5];
	
	public int lastDecor1Gnum;
	public int lastDecor1Dnum;
	public int lastDecor2Gnum;
	public int lastDecor2Dnum;

	/// <summary>
	/// -1 when idle; otherwise the id of the next animal Update spawns for a gathering wave.
	/// </summary>
	private int regroupement = -1;
	private bool regroupementSide;
	private float timeRegroupement;

	private float timeAfterResume;
	private float timeBeforeTapPhoto;

	/// <summary>
	/// Counters incremented by other scripts and checked for achievements when a challenge level
	/// ends.
	/// </summary>
	private int aJouerAvecDesAnimaux;
	private int animauxSurPlatforme;

	/// <summary>
	/// Stars earned this run, 0 to 3, raised one at a time by updateEtoile.
	/// </summary>
	private int etoile;

	/// <summary>
	/// collected counts coins picked up and cptCollected counts coin cells in the level; their
	/// ratio drives the stars.
	/// </summary>
	private int collected;
	private int cptCollected;
	/// <summary>
	/// Guards the end bar so it is spawned once per run.
	/// </summary>
	private bool barreFinOk;

	private bool achievSurvival1 = false;
	private bool achievSurvival2 = false;
	private bool achievSurvival3 = false;
	private bool achievNoChance1 = false;
	private bool achievNoChance2 = false;
	private bool hasCollectedSomething = false;
	private bool canHurlementLion = true;

	public float hurlePx;
	public float hurlePy;
	
	private float tempsDepuisInit = 0;
	public int cptAsk4Rate=0;
	
	/// <summary>
	/// Current frame (1 to 8) of the big coin animation, where 3 is the resting frame, and how many
	/// full turns remain.
	/// </summary>
	private int animGrossePiece = 3;
	private float timeAnimGrossePiece =0;
	private int nbrTurnGrossePiece = 0;

	private float bestDistance;
	private int nbRebond;
	bool sonRecordSurvival=false;
	bool showDecor1 =true;
	public Spawner spawnItem;
	public Spawner spawnDotText;
	/// <summary>
	/// Each pattern is a grid: rows end with '/', '0' is an empty cell and digits 1 to 8 are item
	/// types. The list index is the item id used by level data.
	/// </summary>
	List<string> paterns = new List<string>();
	string patern0 = "1111/1321/1231/1111/";
	string patern1 = "1001/0110/0110/1001/";
	string patern2 = "71/17/";
	string patern3 = "21/12/";
	string patern4 = "0110/1111/1111/0110/";
	string patern5 = "11111/01110/00100/";
	string patern6 = "100100100/010010010/001001001/";
	string patern7 = "010101010/101010101/010101010/101010101/010101010/101010101/010101010/";
	string patern8 = "0011100/0013100/0013100/1138311/0113110/0011100/0001000/";
	string patern9 = "0001000/0012100/0122210/1222221/1221221/0110110/0000000/";
	string patern10 = "1100011/1100011/1101011/1111111/1110111/1100011/";
	string patern11 = "1111111111/1111111111/1111111111/1111111111/";
	string patern12 = "0000001000000/0000014100000/0000144410000/0001445441000/0014446444100/0144447444410/1445678765441/0144447444410/0014446444100/0001445441000/0000144410000/0000014100000/0000001000000/";
	/// <summary>
	/// Items of the loaded level in file order, filled by loadLevel; levelIndexCount holds their
	/// count.
	/// </summary>
	private ItemLevelParser[] itemsBook;
	/// <summary>
	/// Every spawned animal; entries can be destroyed elsewhere, so the loops below check for null.
	/// </summary>
	public List<Animal> goAnimals = new List<Animal>();

	
	private static GameManager instance = null;

	/// <summary>
	/// Pauses only from play or waiting, so setPAUSE never toggles back to resume here.
	/// </summary>
	private void OnApplicationPause() {
		if( gameStatus == GAME || gameStatus == WAITPLAYER ) {
			setPAUSE();
		}
	}

	/// <summary>
	/// Order matters: computeLimWorld sets the limits and showDecor1 that init uses, and the
	/// spawners and pattern list must exist before init calls resetAll and updateLevel.
	/// </summary>
	private void Start()
	{
		Screen.sleepTimeout = (int) SleepTimeout.NeverSleep;
		VarsManager2.HidePub();
		fadeBlack = 1;
		fadeBlackSens = false;
		computeLimWorld();
		
		
		// Pools of 200 objects each for coins and dot effects, reused instead of instantiating per
		// coin.
		spawnItem = new Spawner(prefabPiece, 200);
		spawnDotText = new Spawner(prefabDotEffet, 200);
		
		
		paterns.Add( patern0 );
		paterns.Add( patern1 );
		paterns.Add( patern2 );
		paterns.Add( patern3 );
		paterns.Add( patern4 );
		paterns.Add( patern5 );
		paterns.Add( patern6 );
		paterns.Add( patern7 );
		paterns.Add( patern8 );
		paterns.Add( patern9 );
		paterns.Add( patern10 );
		paterns.Add( patern11 );
		paterns.Add( patern12 );
		
		// A shared level of -1 selects survival mode.
		if(VarsManager2.Instance!=null && VarsManager2.Instance.level==-1) {
			modeSurvival = true;
			// Picks the background from the hour of day, rounded to the nearest fifth: 13 h gives
			// 2.6 + 0.5 = 3.1, truncated to 3, so bgID 2; 23 h gives 5.1, which wraps to 0, so
			// bgID 4.
			int numBG = (int)( System.DateTime.Now.TimeOfDay.Hours / 5f + 0.5f ); 
			if(numBG>=5) {
				numBG=0;
			}

			if(numBG== 0) { bgID = 4; }
			if(numBG== 1) { bgID = 5; }
			if(numBG== 2) { bgID = 1; }
			if(numBG== 3) { bgID = 2; }
			if(numBG== 4) { bgID = 3; }
			background.GetComponent<UITexture>().mainTexture = atlasBG[bgID-1];
		}
		// Runs before the volume sprite and the touch delay below, so those values are the ones
		// that stay.
		init();

		if(SaveManager.Instance.music || SaveManager.Instance.sound) {
			spriteMusicSon.GetComponent<UISprite>().spriteName = "btn_volume_on";
		} else {
			spriteMusicSon.GetComponent<UISprite>().spriteName = "btn_volume_off";
		}
		background.transform.localScale=new Vector3(limMonde*2,limMondeV*2,0);

		SoundManager.Instance.playFade2Music(SoundType.Music2,0.5f);
		// The tutorial arrows stay only until the first level has a saved star result.
		if(PlayerPrefs.HasKey("lvl_0_0")) {
			destroyFlecheTuto();
		}
		// Overrides the 0.5 s set inside init, so the first run of the scene blocks touches for a
		// full second.
		timeAfterResume = 1f;
		 
		animGrossePiece = 3;
		// The in-game volume button is hidden when both music and sound are switched off globally.
		if(!SaveManager.Instance.music && !SaveManager.Instance.sound) {
			goButtonSonMusic.gameObject.SetActiveRecursively(false);
		}else{
			goButtonSonMusic.gameObject.SetActiveRecursively(true);
		}
		if(SaveManager.Instance.sfxGame){
			spriteMusicSon.GetComponent<UISprite>().spriteName = "btn_volume_on";
		}else{
			spriteMusicSon.GetComponent<UISprite>().spriteName = "btn_volume_off";
		}
	}

	public void destroyFlecheTuto() {
		flecheG.active=false;
		flecheD.active=false;


	}

	/// <summary>
	/// Resets per-run state and rebuilds the scene for a fresh run; called from Start, goReplay,
	/// goReplaySurvival and goNext.
	/// </summary>
	public void init()
	{

		score = 0;
		gold = 0;
		if(modeSurvival) {
			// Survival starts at a random level 1 + floor(Random.value × 10), normally 1 to 10.
			VarsManager2.Instance.level = 1+(int)(UnityEngine.Random.value*10);
		}
		
		collected = 0;
		cptCollected = 0;

		if (goPlayer == null) {
			goPlayer = Instantiate(prefabPlayer, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		}
		goPlayer.active = true;
		// Fills itemsBook and levelIndexCount for the selected world and level.
		loadLevel("world"+VarsManager2.Instance.world+".txt", VarsManager2.Instance.level);
		if(!modeSurvival) {
			levelIndex = 0;
			// A full pass with a 1000-unit reach that counts coin cells into cptCollected without
			// spawning coins; levelIndex is set back to 0 so Update's pass spawns from the first
			// item.
			updateLevel(true);
		}

		levelIndex = 0;
		if(!modeSurvival) {
			// World and level are stored zero-based and shown one-based, for example 2-5 for world
			// 1, level 4.
			goTextLevel.GetComponent<UILabel>().text = (VarsManager2.Instance.world+1)+"-"+(VarsManager2.Instance.level+1);
		} else {
			goTextLevel.GetComponent<UILabel>().text = "";
		}

		// Walks children from the last index down while destroying; the same loop is repeated for
		// each layer panel.
		for (int i = panelA.transform.GetChildCount() - 1; i >= 0; i--) {
			if(panelA.transform.GetChild(i).gameObject.tag!="pasSuppr") {
				Destroy(panelA.transform.GetChild(i).gameObject);
			}
		}
		for (int i = panelB.transform.GetChildCount() - 1; i >= 0; i--) {
			if(panelB.transform.GetChild(i).gameObject.tag!="pasSuppr") {
				Destroy(panelB.transform.GetChild(i).gameObject);
			}
		}
		for (int i = panelC.transform.GetChildCount() - 1; i >= 0; i--) {
			if(panelC.transform.GetChild(i).gameObject.tag!="pasSuppr") {
				Destroy(panelC.transform.GetChild(i).gameObject);
			}
		}
		for (int i = panelD.transform.GetChildCount() - 1; i >= 0; i--) {
			if(panelD.transform.GetChild(i).gameObject.tag!="pasSuppr") {
				Destroy(panelD.transform.GetChild(i).gameObject);
			}
		}
		for (int i = panelDb.transform.GetChildCount() - 1; i >= 0; i--) {
			if(panelDb.transform.GetChild(i).gameObject.tag!="pasSuppr") {
				Destroy(panelDb.transform.GetChild(i).gameObject);
			}
		}
		for (int i = panelE.transform.GetChildCount() - 1; i >= 0; i--) {
			if(panelE.transform.GetChild(i).gameObject.tag!="pasSuppr") {
				Destroy(panelE.transform.GetChild(i).gameObject);
			}
		}
		for (int i = panelF.transform.GetChildCount() - 1; i >= 0; i--) {
			if(panelF.transform.GetChild(i).gameObject.tag!="pasSuppr") {
				Destroy(panelF.transform.GetChild(i).gameObject);
			}
		}
		for (int i = panelG.transform.GetChildCount() - 1; i >= 0; i--) {
			if(panelG.transform.GetChild(i).gameObject.tag!="pasSuppr") {
				Destroy(panelG.transform.GetChild(i).gameObject);
			}
		}

		// Returns pooled coins so the new run starts with none on screen.
		spawnItem.resetAll();

		if(!modeSurvival) {
			PluginScript.Instance.track("/challenge/w"+(VarsManager2.Instance.world+1)+"/l"+(VarsManager2.Instance.level+1));
			panelStar.SetActiveRecursively(true);
			// Each small star is created once and reused across replays.
			if(goStarA == null) {
				goStarA = Instantiate(prefabPetiteStar, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			}
			goStarA.GetComponent<EffetStar>().setStar(20, panelStar.transform);
			if(goStarB == null) {
				goStarB = Instantiate(prefabPetiteStar, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			}
			goStarB.GetComponent<EffetStar>().setStar(60, panelStar.transform);
			if(goStarC == null) {
				goStarC = Instantiate(prefabPetiteStar, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			}
			goStarC.GetComponent<EffetStar>().setStar(100, panelStar.transform);

			panelPancarte.SetActiveRecursively(false);
			
		} else {

			PluginScript.Instance.track("/survival");
			panelStar.SetActiveRecursively(false);
			
			// The sign marking the previous best distance is only spawned when a record exists.
			bestDistance = PlayerPrefs.GetFloat("bestDistance",0);
			labelBestDist.text = ""+bestDistance;
			if(bestDistance==0) {
				panelPancarte.SetActiveRecursively(false);
			} else {
				panelPancarte.SetActiveRecursively(true);
				GameObject go = (GameObject)Instantiate(prefabDecor, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
				go.GetComponent<Decor>().setPancarte(bestDistance);
				
				go = (GameObject)Instantiate(prefabDecorText, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
				go.GetComponent<Decor>().setPancarteNum(bestDistance);
			}
		}
		
		// The barrage is created once and then only has its layers cleared on later runs.
		if(mBarrage==null) {
			mBarrage = (GameObject)Instantiate(prefabBarrage, new Vector3(0, 0, 0), Quaternion.identity);
		} else {
			mBarrage.GetComponent<Barrage>().destroyCouche();
		}
		goPlayer.GetComponent<Player>().setPlayer(0,-1.5f);

		// Created once; in survival with no record yet it stays null and Update skips the progress
		// bar.
		if(mProgresseur==null) {
			if(!modeSurvival || bestDistance!=0) {
				mProgresseur = (GameObject)Instantiate(prefabProgresseur, new Vector3(0, 0, 0), Quaternion.identity);
				mProgresseur.GetComponent<Progresseur>().setProgresseur();
			}
		}

		// Starting animal with status 1, the status counted for both the win check and killAnimal;
		// the selected animal defaults to 1.
		GameObject go1 = (GameObject)Instantiate(prefabAnimal, new Vector3(0, 0, 0), Quaternion.identity);
		go1.GetComponent<Animal>().setStatus(1);
		go1.GetComponent<Animal>().setAnimal(PlayerPrefs.GetInt("selectedAni",1), 0,goPlayer.transform.localPosition.y,0);
		goAnimals.Add(go1.GetComponent<Animal>());


		// Decor columns are created only if missing, and column 1 only when computeLimWorld
		// allowed it.
		if (lastDecor1G == null && showDecor1) {
			lastDecor1G = (GameObject)Instantiate(prefabDecor, new Vector3(0, 0, 0), Quaternion.Euler(0, -180, 0));
			lastDecor1G.GetComponent<Decor>().setType(1,-1,1,false);
		}
		if (lastDecor1D == null && showDecor1) {
			lastDecor1D = (GameObject)Instantiate(prefabDecor, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
			lastDecor1D.GetComponent<Decor>().setType(1,1,0,false);
		}

		if (lastDecor2G == null) {
			lastDecor2G = (GameObject)Instantiate(prefabDecor, new Vector3(0, 0, 0), Quaternion.Euler(0, -180, 0));
			lastDecor2G.GetComponent<Decor>().setType(2,-1,0,false);
		}
		if (lastDecor2D == null) {
			lastDecor2D = (GameObject)Instantiate(prefabDecor, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
			lastDecor2D.GetComponent<Decor>().setType(2,1,2,false);
		}

		// The run waits for the player, or for tempsDepuisInit to reach 6 s, before scrolling.
		gameStatus = WAITPLAYER;
		scrollYdone = 0;

		regroupement = -1;
		timeRegroupement = 0;

		nextStatus = -1;

		labelMiss.gameObject.active = false;

		barreFinOk = false;

		aJouerAvecDesAnimaux = 0;
		animauxSurPlatforme = 0;

		distanceSurvival = 0;
		if(!modeSurvival) {
			labelDist.gameObject.active = false;
		}
		// A stored boost bonus is consumed once: the key is deleted and the boost starts for this
		// run.
		if(PlayerPrefs.HasKey("bonusBoost")) {
			PlayerPrefs.DeleteKey("bonusBoost");
			setFusee();
		}

		achievSurvival1 = false;
		achievSurvival2 = false;
		achievSurvival3 = false;
		achievNoChance1 = false;
		achievNoChance2 = false;
		hasCollectedSomething = false;

		timeAfterResume = 0.5f;
		canHurlementLion = true;

		// Restarts the 6 s auto-start and the 1 s hurlement gate.
		tempsDepuisInit =0;
		upTapPhoto();
		cptAsk4Rate++;

		etoile = 0;
		// Loaded from prefs; written back on game over, on a win and at the bounce milestones.
		nbRebond = PlayerPrefs.GetInt("nbrRebond");
		sonRecordSurvival = false;
	}

	private void MMUSIAListOpen() {
		VarsManager2.HidePub();
		mmusiaIsOpen=true;
	}
	private void MMUSIAListClose() {
		VarsManager2.ShowPub(VarsManager2.lastPubID);
		mmusiaIsOpen = false;
	}



/// <summary>
/// While true, Escape is ignored.
/// </summary>
public bool mmusiaIsOpen=false;

	/// <summary>
	/// Fade and coin animation run even while paused; everything after the PAUSE check is frozen,
	/// including all timers.
	/// </summary>
	private void Update()
	{	
		updateFade();


		updateAnimGrossePiece();
		// Escape pauses during play or waiting, resumes from pause and goes home from an end
		// screen.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(mmusiaIsOpen) {
				return;
			}
			if( gameStatus == GAME || gameStatus == WAITPLAYER ) {
				setPAUSE();
			} else if( gameStatus == PAUSE ) {
				
				setRESUME();
			} else if( gameStatus == WIN  || gameStatus == GAMEOVER || gameStatus == RESULT ) {
				setHOME();
				
			}
			
		}

		if( gameStatus == PAUSE) {
			return;
		}

		if(tempsFusee > 0)
			tempsFusee -= Time.deltaTime;
		if(ralentisseur > 0) {
			ralentisseur -= Time.deltaTime;
		}

		if(timeAfterResume>0) {
			timeAfterResume-=Time.deltaTime;
		}
		
		if( timeBeforeTapPhoto > 0 && gameStatus == GAME ) {
			timeBeforeTapPhoto-=Time.deltaTime;
		}
		if (timeFinish > 0)
		{
			timeFinish -= Time.deltaTime;
		}
		if(tempsDepuisInit<10) {
			tempsDepuisInit+= Time.deltaTime;
		}

		// Auto-starts play after 6 s without input and removes the tutorial arrows.
		if(tempsDepuisInit>=6 && gameStatus == WAITPLAYER) {
			gameStatus = GAME;
			destroyFlecheTuto();
		}

		// Spawns items that came within 4 units ahead of the scroll.
		updateLevel(false);
		// Stars only change in challenge mode and once at least one coin has been collected.
		if(collected>0 && !modeSurvival) {
			updateEtoile();
		}
		updateDecor();
		
		if(modeSurvival) {
			labelDist.GetComponent<UILabel>().text = String.Format("{0:0.0}", distanceSurvival);
		}
		// The "#,#" format prints nothing for zero, so zero is written out separately.
		if(gold==0)
			labelGold.GetComponent<UILabel>().text = "0";
		else
			labelGold.GetComponent<UILabel>().text = gold.ToString("#,#");

		// The record sound plays once per run, when the distance first passes a nonzero best.
		if( modeSurvival && bestDistance>0 && distanceSurvival>bestDistance && !sonRecordSurvival) {
			SoundManager.Instance.playSound(SoundType.Yeah);	
			sonRecordSurvival = true;
		}

		if(mProgresseur!=null) {
			// Survival progress is distance over best, clamped to 1; a zero distance or best
			// forces 0, which covers the division by zero. Challenge progress uses the same end
			// point as isFinBarreLevel: with the last item at y 46 the end is 50, and a scroll of
			// 25 gives 0.5.
			float pourcent = distanceSurvival/bestDistance;
			if(pourcent>1) { pourcent = 1; }
			if(distanceSurvival==0 || bestDistance==0) { pourcent = 0; }
			if(!modeSurvival) {
				mProgresseur.GetComponent<Progresseur>().setProgression(scrollYdone/(itemsBook[levelIndexCount-1].getPosY()+4));
			} else {
				mProgresseur.GetComponent<Progresseur>().setProgression(pourcent);
			}
		}
		
		// During a storm, leaves spawn at random gaps of 0 to 0.3 s and the tint fades in at 1 per
		// second up to 0.4, then fades out once the storm ends.
		if( tempete > 0) {
			if( tempsFeuille <= 0) {
				Instantiate(prefabFeuille, new Vector3(0, 0, 0), Quaternion.identity);
				tempsFeuille = UnityEngine.Random.value * 0.3f;
			}
			tempsFeuille -= Time.deltaTime;
			tempete -= Time.deltaTime;
			if(alphaBlank2 < 0.4f) {
				if(!spriteBlank2.active)
					spriteBlank2.active = true;
				alphaBlank2 += 1 * Time.deltaTime;
				spriteBlank2.GetComponent<UISprite>().alpha = alphaBlank2;
			}
		} else {
			if(alphaBlank2 <=0 && spriteBlank2.active) {
				spriteBlank2.active = false;
			} else {
				alphaBlank2 -= 1 * Time.deltaTime;
				spriteBlank2.GetComponent<UISprite>().alpha = alphaBlank2;
			}
		}
		
		// Scrolling and distance only advance in GAME; the distance grows in both modes, so the
		// distance achievements below can also fire in challenge levels.
		if (gameStatus == GAME) {
			scrollYdone -= getDefilSpeed() * Time.deltaTime;
			distanceSurvival -= getDefilSpeed() * Time.deltaTime;
		}

		// An else-if chain: at most one of these unlocks per frame, so a jump past 300 unlocks 20
		// in one frame and 21 in the next.
		if(distanceSurvival > 100 && !achievSurvival1) {
			Instance.panelAchiev.SetActiveRecursively(true);
			Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(20);
			achievSurvival1 = true;
		} else if(distanceSurvival > 300 && !achievSurvival2) {
			Instance.panelAchiev.SetActiveRecursively(true);
			Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(21);
			achievSurvival2 = true;
		} else if(distanceSurvival > 500 && !achievSurvival3) {
			Instance.panelAchiev.SetActiveRecursively(true);
			Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(22);
			achievSurvival3 = true;
		}

		// These unlock only while nothing has been collected in the run.
		if(!hasCollectedSomething) {
			if(distanceSurvival > 50 && !achievNoChance1) {
				Instance.panelAchiev.SetActiveRecursively(true);
				Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(30);
				achievNoChance1 = true;
			} else if(distanceSurvival > 100 && !achievNoChance2) {
				Instance.panelAchiev.SetActiveRecursively(true);
				Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(31);
				achievNoChance2 = true;
			}
		}

		if( alphaBlank > 0 ) {
			if(!spriteBlank.active)
				spriteBlank.active = true;
			spriteBlank.GetComponent<UISprite>().alpha = alphaBlank;
			// Per frame a += v·dt − 0.9·dt² and v −= 1.8·dt, so from alpha f with v 0 the flash
			// reaches zero after √(2f / 1.8) s, for example 1 s for f = 0.9.
			alphaBlank += -1.8f*Time.deltaTime*Time.deltaTime/2  + alphaBlankVel* Time.deltaTime ;
			alphaBlankVel += -1.8f*Time.deltaTime;
		} else {
			spriteBlank.GetComponent<UISprite>().alpha = 0;
			spriteBlank.active = false;
		}
		
		// Spawns one animal per second, alternating between the left edge high up and the right
		// edge low down, with ids 1 through 6, then returns to idle at -1.
		timeRegroupement -=Time.deltaTime;
		if(regroupement!=-1 && timeRegroupement<=0 && gameStatus == GAME) {
			float limX, limY;
			if(regroupementSide) {
				limX = -limMonde;
				limY = 7 + UnityEngine.Random.value * 0.5f;
				regroupementSide = false;
			} else {
				limX = limMonde;
				limY =  -7 + UnityEngine.Random.value * 0.5f;
				regroupementSide = true;
			}
			GameObject go = (GameObject)Instantiate(prefabAnimal, new Vector3(0, 0, 0), Quaternion.identity);
			go.GetComponent<Animal>().setStatus(2);
			go.GetComponent<Animal>().setAnimal(regroupement, limX,0,limY);
			goAnimals.Add(go.GetComponent<Animal>());

			timeRegroupement = 1;
			regroupement++;
			if(regroupement>6) {
				regroupement=-1;
			}
		}

		// Runs once the end of the level is reached and no end is pending yet.
		if( isFinBarreLevel() && nextStatus == -1 ) {
			if(!modeSurvival) {
				int nbrAni = 0;

				// The win is only declared when no animal in goAnimals has status 1; until then
				// this check repeats every frame.
				foreach (Animal a in goAnimals) {
					if(a !=null && a.getStatus() == 1) {
						nbrAni++;
					}
				}
				if(nbrAni==0) {
					if(aJouerAvecDesAnimaux==0) {
						Instance.panelAchiev.SetActiveRecursively(true);
						Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(37);
					}
					if(aJouerAvecDesAnimaux>=5) {
						Instance.panelAchiev.SetActiveRecursively(true);
						Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(24);
					}
					if(animauxSurPlatforme>=3) {
						Instance.panelAchiev.SetActiveRecursively(true);
						Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(23);
					}
					// on a l'ensemble des animaux, des gold et du score courant
					nextStatus = WIN;
					// The win panel appears 1.5 s later, through the timeFinish branch below.
					timeFinish = 1.5f;
					SoundManager.Instance.playSound(SoundType.Yeah);
					PlayerPrefs.SetInt("nbrRebond", nbRebond);
					PlayerPrefs.Save();
					mBarrage.GetComponent<Barrage>().destroyCouche();
				}
			} else {
				// Survival moves 1 to 10 levels ahead. When it passes 20 it wraps into the next
				// world, staying within the last world. For example, level 15 plus 8 gives 23,
				// which becomes level 3 of the next world.
				VarsManager2.Instance.level+= 1+(int)(UnityEngine.Random.value*10);
				
				if(VarsManager2.Instance.level>=20) {
					VarsManager2.Instance.level-=20;
					
					if(VarsManager2.Instance.world<VarsManager2.Instance.NBWORLD-1) {
						VarsManager2.Instance.world++;
					}
				}
				// The next level's items start fresh from scrollYdone 0 while distanceSurvival
				// keeps growing.
				loadLevel("world"+VarsManager2.Instance.world+".txt", VarsManager2.Instance.level);
				levelIndex = 0;
				scrollYdone = 0;
			}
		}


		// Only true after timeFinish was set and counted past zero; resetting it to 0 keeps this
		// block to one run.
		if (timeFinish < 0)
		{
			
			if(nextStatus == GAMEOVER || nextStatus == WIN  || nextStatus == RESULT) {	
				timeFinish = 0;
				gameStatus = nextStatus;

				if(!modeSurvival) {
					if(gameStatus == GAMEOVER) {
						if(!panelGAMEOVER.active) {
							
							// The first game over on a level index (the key does not include the
							// world) stores the key and plays the chest sequence instead of the
							// panel; later ones show the game over panel.
							if(PlayerPrefs.HasKey("coffre"+VarsManager2.Instance.level)) {
								panelGAMEOVER.SetActiveRecursively(true);
								PluginScript.Instance.track("/challenge/gameover/w"+(VarsManager2.Instance.world+1)+"/l"+(VarsManager2.Instance.level+1));
								VarsManager2.HidePub();
								VarsManager2.ShowPub(0);

							} else {
								PlayerPrefs.SetInt("coffre"+VarsManager2.Instance.level, 0);
								PlayerPrefs.Save();
								AnimFinManager.Instance.setCoffre();
							} 
							
						}
					} else if(gameStatus == WIN) {
						if(!panelWIN.active) {
							// Saves stars and gold before the win panel and animation read them.
							computeStar();
							VarsManager2.Instance.computeBuySomething();
							panelWIN.SetActiveRecursively(true);
							panelStar.SetActiveRecursively(false);
							PluginScript.Instance.track("/challenge/win/w"+(VarsManager2.Instance.world+1)+"/l"+(VarsManager2.Instance.level+1)+"/stars"+etoile);
							AnimFinManager.Instance.setWin(etoile);
							VarsManager2.HidePub();
							VarsManager2.ShowPub(0);
						}
					}
				} else {
					if(!panelRESULT.active) {
						labelMiss.gameObject.active = false;
					
						panelRESULT.SetActiveRecursively(true);
						// Records the survival distance and score and feeds the result animation.
						computeResult();
						VarsManager2.HidePub();
						VarsManager2.ShowPub(0);
					}
				}
			}
		}
	}

	/// <summary>
	/// Advances one frame per 0.03 s, catching up several frames after a long frame, and stops on
	/// frame 3 when no turns remain. After turnAnimGrossePiece sets 3 turns at rest, it plays 24
	/// frames (0.72 s) and stops back on frame 3.
	/// </summary>
	private void updateAnimGrossePiece() {
		timeAnimGrossePiece+=Time.deltaTime;
		while( timeAnimGrossePiece>=0.03f && ( animGrossePiece!=3 || nbrTurnGrossePiece > 0 ) ) {
			timeAnimGrossePiece-=0.03f;
			animGrossePiece++;
			if(animGrossePiece > 8) {
				animGrossePiece = 1;
			}
			if(animGrossePiece==3 && nbrTurnGrossePiece>0) {
				nbrTurnGrossePiece--;
			}
			spriteGrossePiece.spriteName="piece_"+animGrossePiece;
		}
	}

	/// <summary>
	/// Fading to black climbs at 5 per second, from 0 to 1.1 in about 0.22 s, then loads the
	/// loading scene; the scene begins at 1 and fades in, hiding the sprite once below 0.
	/// </summary>
	private void updateFade() {
		if(fadeBlack>=1.1f && fadeBlackSens ) {
			fadeBlackSens = false;
			
			Application.LoadLevel("scene_loading");
		}
		if(fadeBlackSens && fadeBlack<1.1f) {
			if(!spriteFade.active) {
				spriteFade.active = true;
			}
			fadeBlack+= 5 * Time.deltaTime ;
		} else if(!fadeBlackSens && fadeBlack>0) {
			fadeBlack-= 5* Time.deltaTime ;
			
			if(fadeBlack<0) {
				spriteFade.active = false;
			}
		}
		spriteFade.GetComponent<UISprite>().alpha = fadeBlack;
	}

	/// <summary>
	/// Spawns every pending item whose offset ahead of the scroll is below the reach (1000 for the
	/// counting pass, 4 otherwise). The loop stops at the first item beyond the reach, so items
	/// must be stored in increasing posY to appear on time.
	/// </summary>
	private void updateLevel(bool aFond)
	{
		// Once all items are consumed, the end bar is placed 3.7 units past the last item relative
		// to the current scroll.
		if( levelIndex == levelIndexCount && !modeSurvival && !barreFinOk) {
			GameObject go = (GameObject)Instantiate(prefabBarreFin, new Vector3(0, 0, 0), Quaternion.identity);
			go.GetComponent<scriptBarreFin>().setBarreFin(itemsBook[levelIndexCount-1].getPosY() - scrollYdone + 3.7f);
			barreFinOk = true;
		}

		int j;
		int borne;
		if(aFond) {
			borne = 1000;
		} else {
			borne = 4;
		}
		while ( levelIndex<levelIndexCount && (itemsBook[levelIndex].getPosY() - scrollYdone) < borne ) {
			int px = 0;
			int py = 0;
			int id = itemsBook[levelIndex].getID();
			float posX = itemsBook[levelIndex].getPosX();
			float posY = itemsBook[levelIndex].getPosY() - scrollYdone;
			bool itemShop_4 = PlayerPrefs.HasKey("itemShop_4");
			bool itemShop_5 = PlayerPrefs.HasKey("itemShop_5");


			// j counts the cells in the first row, and the pattern is shifted left by half that
			// width times the 0.27 cell size: a 5-wide row shifts by 0.675.
			if(id >= 0 && id<=100 ) {
				j = 0;
				while(!paterns[id][j].Equals('/')) {
					j++;
				}
				posX = posX - ((j/2f)*0.27f);

				int i;
				for (i = 0; i < paterns[id].Length; i++) {
					float f = 0;
					if(!paterns[id][i].Equals('/')) {
						f = float.Parse(paterns[id][i].ToString());
					}
					// Digits 1 to 8 spawn an item and advance the column, '/' starts a new row and
					// any other cell only advances the column.
					if(!paterns[id][i].Equals('/') && f>=1 && f<=8 ) {
						if(aFond) {
							cptCollected++;
						}
						// Subtracting 48 (the code of '0') gives the digit value.
						int typeItem = paterns[id][i]-48;

						// Types 6, 7 and 8 fall back to type 1 unless the matching shop items are
						// owned; 8 needs both.
						if(typeItem == 6 && !itemShop_4) {
							typeItem = 1;
						}
						if(typeItem == 7 && !itemShop_5) {
							typeItem = 1;
						}
						if(typeItem == 8) {
							if(!itemShop_4 || !itemShop_5) {
								typeItem = 1;
							}
						}
						if(!aFond) {
							spawnItem.Instantiate().GetComponent<Item>().setType( typeItem, posX + 0.27f*px, posY + 0.27f*py);
						}
						px++;
					} else if(paterns[id][i].Equals('/')) {
						py++;
						px = 0;
					} else {
						px++;
					}
				}
			} else if(id >= 109 && id <= 116) {
				if((id<114 || !isFusee()) ) {
					if(!aFond) {
						spawnItem.Instantiate().GetComponent<Item>().setType( id-100, posX + 0.22f*px, posY + 0.22f*py);
					}
				}


			} else if (id == 150 || id == 151) {
				// Rocks are held back during a boost; id 150 gives rock type 0 and 151 type 1.
				if(!isFusee()) {
					GameObject go = (GameObject)Instantiate(prefabRocher, new Vector3(0, 0, 0), Quaternion.identity);
					go.GetComponent<Rocher>().setRocher(id-150);
				}
			} else if ((id >= 201 && id <= 209) || (id >= 301 && id <= 309) ) {
				// Ids above 250 (the 3xx animal platforms) spawn even during a boost; 2xx prison
				// platforms do not.
				if(id>250 || !isFusee()) {
					int animID;
					int platfID;
					if(id>=300) {
						
						// Rerolls until the animal is unlocked by its shop key; animal 1 needs no
						// key.
						animID = 1+(int)(UnityEngine.Random.value*6);
						while( (animID==2 && !PlayerPrefs.HasKey("itemShop_8")) ||
							(animID==3 && !PlayerPrefs.HasKey("itemShop_9"))  ||
							(animID==4 && !PlayerPrefs.HasKey("itemShop_10"))  ||
							(animID==5 && !PlayerPrefs.HasKey("itemShop_11"))   ||
							( animID==6 && !PlayerPrefs.HasKey("itemShop_12") ) ) {
							animID = 1+(int)(UnityEngine.Random.value*6);
						}
						platfID = id - 300;
					} else {
						animID = -1;
						platfID = id - 200;
					}

					// posX is a side code here: -1 left edge, -2 right edge, -3 center; other
					// values leave limX at 0. The platform gets the code as a positive number.
					float limX = 0;
					if(posX == -1) {
						limX = -limMonde+1.2f;
					}
					if(posX == -2) {
						limX = limMonde-1.2f;
					}
					if(posX == -3) {
						limX = 0;
					}


					if( animID == -1) {
						lastPiece = (GameObject)Instantiate(prefabPrison, new Vector3(0, 0, 0), Quaternion.identity);
						lastPiece.GetComponent<Prison>().setPrison(limX, posY);
					} else {
						lastPiece = (GameObject)Instantiate(prefabAnimal, new Vector3(0, 0, 0), Quaternion.identity);
						lastPiece.GetComponent<Animal>().setStatus(0);
						lastPiece.GetComponent<Animal>().setAnimal(animID, limX, posY, 0);
						goAnimals.Add(lastPiece.GetComponent<Animal>());
					}

					GameObject go = (GameObject)Instantiate(prefabPlatform, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
					go.GetComponent<Platform>().setPlatform((int)Mathf.Abs(posX), posY, platfID);
				}
			}
			
			// Each item is consumed once, whether or not it spawned anything.
			levelIndex++;
		}
	}

	/// <summary>
	/// When a column's last piece has its top edge below y 2, a new piece is stacked above that
	/// edge plus a gap (0.2 for column 1, 1 on the right and 0 on the left for column 2). For
	/// example, a piece at y 0.5 with height 2 triggers, and the new one starts at 0.5 + 1 + 0.2 =
	/// 1.7.
	/// </summary>
	public void updateDecor() {
		float py = 0;
		if(showDecor1) {
			if( lastDecor1D.transform.localPosition.y< 2- lastDecor1D.transform.localScale.y/2) {
				py = lastDecor1D.transform.localPosition.y+lastDecor1D.transform.localScale.y/2+0.2f;
				lastDecor1D = (GameObject)Instantiate(prefabDecor, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
				lastDecor1D.GetComponent<Decor>().setType(1,1,py,true);
			}
			if( lastDecor1G.transform.localPosition.y<2- lastDecor1G.transform.localScale.y/2) {
				py = lastDecor1G.transform.localPosition.y+lastDecor1G.transform.localScale.y/2+0.2f;
				lastDecor1G = (GameObject)Instantiate(prefabDecor, new Vector3(0, 0, 0), Quaternion.Euler(0, -180, 0));
				lastDecor1G.GetComponent<Decor>().setType(1,-1,py,true);
			}
		}

		if( lastDecor2D.transform.localPosition.y < 2- lastDecor2D.transform.localScale.y/2) {
			py = lastDecor2D.transform.localPosition.y+lastDecor2D.transform.localScale.y/2+ 1;
			lastDecor2D = (GameObject)Instantiate(prefabDecor, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
			lastDecor2D.GetComponent<Decor>().setType(2,1,py,true);
		}
		if( lastDecor2G.transform.localPosition.y<2- lastDecor2G.transform.localScale.y/2) {
			py = lastDecor2G.transform.localPosition.y+lastDecor2G.transform.localScale.y/2 ;
			lastDecor2G = (GameObject)Instantiate(prefabDecor, new Vector3(0, 0, 0), Quaternion.Euler(0, -180, 0));
			lastDecor2G.GetComponent<Decor>().setType(2,-1,py,true);
		}

	}

	/// <summary>
	/// Counts animals with status 1 or 3 before acting; a hard kill removes and destroys the animal
	/// and lowers the count if it had status 1. Game over only follows in GAME, for an animal of
	/// status 1 or -1, when the count is zero.
	/// </summary>
	public void killAnimal(Animal ani, bool veryKill) {
		int nbrAni = 0;
		foreach (Animal a in goAnimals) {
			if(a != null) {
				if(a.getStatus() == 1 || a.getStatus() == 3) {
					nbrAni++;
				}
			}
		}
		if(veryKill) {
			if(ani.getStatus()==1) {
				nbrAni--;
			}
			goAnimals.Remove(ani);
			Destroy(ani.gameObject);
		}

		if(gameStatus==GAME) {
			if(  ani.getStatus()==1 || ani.getStatus()==-1 ) {
				if(nbrAni==0 ){ 
					leGameOver();
				}
			}
		}
	}

	/// <summary>
	/// The nextStatus guard makes repeated calls during the 1.5 s delay do nothing; survival ends
	/// on RESULT instead of GAMEOVER.
	/// </summary>
	public void leGameOver() {
		if(nextStatus != -1)
				return;

		SoundManager.Instance.playSound(SoundType.Gameover);	
		SoundManager.Instance.stopMusic(0.5f);
		if(!modeSurvival) {
			nextStatus = GAMEOVER;
		} else {
			nextStatus = RESULT;
		}
		timeFinish = 1.5f;
		PlayerPrefs.SetInt("nbrRebond", nbRebond);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Removes animals with status -1, spawns the selected animal at the player's position with a
	/// shield, and returns to waiting, so play restarts on input or after 6 s.
	/// </summary>
	public void reviveGift() {
		
		//back to the game
		nextStatus = -1;

		panelGAMEOVER.SetActiveRecursively(false);
		
		SoundManager.Instance.playMusic(SoundType.Music2, 0);
		goPlayer.active = true;
		foreach(Animal a in goAnimals) {
			if(a!=null && a.getStatus()==-1){
				Destroy(a.gameObject);
			}
		}

		GameObject go = (GameObject)Instantiate(prefabAnimal, new Vector3(0, 0, 0), Quaternion.identity);
		go.GetComponent<Animal>().setStatus(1);
		go.GetComponent<Animal>().setAnimal(PlayerPrefs.GetInt("selectedAni",1), goPlayer.transform.localPosition.x, goPlayer.transform.localPosition.y, 0);
		go.GetComponent<Animal>().setShield();
		goAnimals.Add(go.GetComponent<Animal>());

		labelMiss.gameObject.active = false;
		
		timeAfterResume = 0.25f;
		tempsDepuisInit = 0;
		gameStatus = WAITPLAYER;
	}

	/// <summary>
	/// The resource holds a 16-bit level count and, per level, a skipped 32-bit value, a background
	/// byte, a 16-bit item count and that many records of 32-bit id, x and y. Levels are read in
	/// sequence until the requested index and reading stops there, so levelIndexCount ends as that
	/// level's count.
	/// </summary>
	private void loadLevel(string pack, int level) {
		TextAsset bindata = Resources.Load(pack) as TextAsset;

		Stream fileStream = new MemoryStream(bindata.bytes);
		BinaryReader reader = new BinaryReader(fileStream);
		
		uint levelCount = reader.ReadUInt16();
		for (int i = 0; i < levelCount; i++) {
			reader.ReadUInt32();
			int bgLevel = reader.ReadByte();
			levelIndexCount = reader.ReadUInt16();
			
			if(i==level) {
				itemsBook = new ItemLevelParser[levelIndexCount];
			}
			
			for (int j = 0; j < levelIndexCount; j++) {
				uint itemID = reader.ReadUInt32();
				float itemX = reader.ReadSingle();  //position en X
				float itemY = reader.ReadSingle(); //position en Y
				
				if(i==level) {
					itemsBook[j] = new ItemLevelParser((int)itemID, itemX, itemY);
				}
			}

			if(i==level) {
				if(!modeSurvival) {
					bgID = bgLevel;
					bgID--;
					// The background byte is one-based and wraps on five textures: 6 becomes (6 −
					// 1) % 5 = 0.
					bgID = bgID % 5;
					background.GetComponent<UITexture>().mainTexture = atlasBG[bgID];
					
				}
				break;
			}
		}
	}

	/// <summary>
	/// True in GAME only, 4 units past the last item in challenge mode and exactly at it in
	/// survival.
	/// </summary>
	public bool isFinBarreLevel() {
		if(!modeSurvival) {
			if(scrollYdone >= itemsBook[levelIndexCount-1].getPosY()+4 && gameStatus == GAME) {
				return true;
			} else {
				return false;
			}
		} else {
			if(scrollYdone >= itemsBook[levelIndexCount-1].getPosY() && gameStatus == GAME) {
				return true;
			} else {
				return false;
			}
		}
	}

	public static GameManager Instance {
		get {
			return instance;
		}
	}
	
	/// <summary>
	/// The most recently awakened GameManager becomes the shared instance.
	/// </summary>
	private void Awake() {
		instance = this;
	}

	public int getStatus() {
		return gameStatus;
	}
	public void setStatus(int s) {
		gameStatus = s;
	}

	/// <summary>
	/// Reads the world positions of the bottom-left and top-left screen corners; screens 480 pixels
	/// tall or less hide decor column 1.
	/// </summary>
	public void computeLimWorld() {
		limMonde = Mathf.Abs(Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x);
		limMondeV = Mathf.Abs(Camera.main.ScreenToWorldPoint(new Vector3(0, Camera.main.pixelHeight, 0)).y);
		if(Camera.main.pixelHeight<=480) {
			showDecor1 = false;
		} else {
			showDecor1 = true;
		}
	}


	/// <summary>
	/// Allowed only after 1 s since init or revive, and only until setCanHurlement is called; init
	/// re-enables it.
	/// </summary>
	public bool canHurlement() {
		if(tempsDepuisInit<1) {
			return false;
		}
		return canHurlementLion;
	}

	public void setCanHurlement() {
		canHurlementLion = false;
	}
	public void setRalenti() {
		ralentisseur = 5f;
	}

	/// <summary>
	/// Starts the flash at alpha f with zero velocity; Update lets it decay.
	/// </summary>
	public void  setFlash( float f) {
		alphaBlank = f;
		alphaBlankVel = 0;
		SoundManager.Instance.playSound(SoundType.Photo);	
	}

	public void  setTempete() {
		tempete = 5f;
		alphaBlank2 = 0;
		// Either direction with equal chance.
		if( (int)(UnityEngine.Random.value * 2) == 1) {
			tempeteSens=1;
		} else {
			tempeteSens=-1;
		}
	}
	public bool isTempete() {
		if(tempete > 0 ) return true;
		return false;
	}
	public float getTempeteSens() {
		return tempeteSens;
	}

	public bool isFusee() {
		if(tempsFusee > 0) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// A boost lasts 1.5 s and multiplies scrolling by 5.
	/// </summary>
	public void setFusee() {
		tempsFusee = 1.5f;
	}

	public void coinCollected() {
		collected ++;
	}
	/// <summary>
	/// Every score change also spins the big coin three turns.
	/// </summary>
	public void scorePlusPlus(int s, int g) {
		score += s;
		gold+=g;
		turnAnimGrossePiece();
	}

	/// <summary>
	/// Base -1.1 per second, times 1.3 in survival (-1.43) and times 5 during a boost (-5.5 or
	/// -7.15). The boost is tested before the stop rule, so it keeps scrolling even past the end or
	/// with an end pending.
	/// </summary>
	public float getDefilSpeed() {
		float speed=defilSpeed;
		if(modeSurvival) {
			speed *= 1.3f;
		}
		if(tempsFusee>0) {
			return speed*5;
		}
		if( ( scrollYdone >= itemsBook[levelIndexCount-1].getPosY()+4 && !modeSurvival) || nextStatus!=-1) {
			return 0;
		}
		return speed;
	}

	public void setAJouerAvecDesAnimaux() {
		aJouerAvecDesAnimaux++;
	}
	public void setAnimauxSurPlatforme() {
		animauxSurPlatforme++;
	}
	/// <summary>
	/// Starts a gathering wave at animal id 1 immediately; Update spawns the rest.
	/// </summary>
	public void setRegroupement() {
		regroupement = 1;
		timeRegroupement = 0;
	}
	public void turnAnimGrossePiece() {
		nbrTurnGrossePiece = 3;
		timeAnimGrossePiece = 0;
	}
	/// <summary>
	/// Touches are accepted only after the post-resume delay runs out.
	/// </summary>
	public bool canTouchAfterResume() {
		if(timeAfterResume<=0) {
			return true;
		}
		return false;
	}
	public bool canTapPhoto() {
		if(timeBeforeTapPhoto<=0) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Milestones fire only at exactly 100 and 250 bounces and save the count immediately.
	/// </summary>
	public void addRebond() {
		nbRebond++;
		if(nbRebond==100) {
			panelAchiev.SetActiveRecursively(true);
			panelAchiev.GetComponent<AchievViewer>().setAchiev(25);
			PlayerPrefs.SetInt("nbrRebond", nbRebond);
			PlayerPrefs.Save();
		} else if(nbRebond==250) {
			panelAchiev.SetActiveRecursively(true);
			panelAchiev.GetComponent<AchievViewer>().setAchiev(26);
			PlayerPrefs.SetInt("nbrRebond", nbRebond);
			PlayerPrefs.Save();
		}
	}
	public void upTapPhoto() {
		timeBeforeTapPhoto = 0.1f;
	}

	public void setHasCollectedSomething() {
		hasCollectedSomething = true;
	}
	public void setShare() {
		SoundManager.Instance.playSound(SoundType.Bouton);	
		PluginScript.Instance.share(BaseTextManager.GetText("shareAndroid"), BaseTextManager.GetText("app_name"), BaseTextManager.GetText("app_name"), PluginScript.Instance.minipage);
	}

	/// <summary>
	/// Toggles to resume when already paused; pausing is refused on end screens, dialogs and the
	/// chest screen, and the prior status is kept for resuming.
	/// </summary>
	public void setPAUSE() {
		if( gameStatus == PAUSE) {
			setRESUME();
		} else {
			if( gameStatus != GAMEOVER && gameStatus != WIN && gameStatus != RESULT && gameStatus != DIALOG && gameStatus != COFFRE) {
				screentoResume = gameStatus;
				gameStatus = PAUSE;
				panelPAUSE.SetActiveRecursively(true);
				VarsManager2.HidePub();
				VarsManager2.ShowPub(1);
			}

		}
	}
	public void setRESUME() {
		
		// Restores the saved status and blocks touches for 0.25 s so the resume tap does not act
		// in play.
		gameStatus = screentoResume;
		panelPAUSE.SetActiveRecursively(false);
		timeAfterResume = 0.25f;
		VarsManager2.HidePub();
	}

	/// <summary>
	/// Chooses the menu to return to (modes for survival, home before the first level is cleared,
	/// levels otherwise) and starts the fade that loads the loading scene.
	/// </summary>
	public void setHOME() {
		SoundManager.Instance.playSound(SoundType.Bouton);
		if(modeSurvival) {
			VarsManager2.Instance.home = MenusManager.Instance.MODES;
		} else {
			if(!PlayerPrefs.HasKey("lvl_0_0")) {
				VarsManager2.Instance.home = MenusManager.Instance.HOME;
			} else {
				VarsManager2.Instance.home = MenusManager.Instance.LEVELS;
			}
		}
		VarsManager2.Instance.loadScene = 1;
		VarsManager2.HidePub();
		SoundManager.Instance.playFade2Music(SoundType.Music,0.5f);
		
		fadeBlack = 0;
		fadeBlackSens = true;
	}
	public void setSHOP() {
		SoundManager.Instance.playSound(SoundType.Bouton);	
		VarsManager2.Instance.home = MenusManager.Instance.SHOP;
		VarsManager2.Instance.loadScene = 1;
		
		fadeBlack = 0;
		fadeBlackSens = true;
		VarsManager2.HidePub();
		SoundManager.Instance.playFade2Music(SoundType.Music,0.5f);
	}
	
	public void setDIALOGrating() {
		// Opens the rating dialog unless it is already shown with status 1.
		if(panelDIALOG.active == false || panelDIALOG.GetComponent<scriptDialog>().getStatus() != 1) {
			panelDIALOG.SetActiveRecursively(true);
			panelDIALOG.GetComponent<scriptDialog>().showDialog( BaseTextManager.GetText("wantToRate"), 0);
			screentoResume = gameStatus;
		}
	}
	public void closeDIALOG() {
		SoundManager.Instance.playSound(SoundType.Bouton);	
		panelDIALOG.GetComponent<scriptDialog>().closeDialog();
		gameStatus = screentoResume;
	}
	public void yesDIALOG() {
		SoundManager.Instance.playSound(SoundType.Bouton);	
		// Dialog type 0 records the rating answer and opens the store rating page; any other type
		// marks the level skipped and goes home.
		if(panelDIALOG.GetComponent<scriptDialog>().getTypeDialog()==0) {
			PlayerPrefs.SetInt("yesAsk4Rate",1);
			PlayerPrefs.Save();
			Application.OpenURL("https://store.example/rate-app");
		} else {
			PlayerPrefs.SetInt("skipped"+VarsManager2.Instance.world+VarsManager2.Instance.level,1);
			PlayerPrefs.Save();
			setHOME();
		}
		panelDIALOG.GetComponent<scriptDialog>().closeDialog();
	}

	public void goReplay() {
		SoundManager.Instance.playSound(SoundType.Bouton);	
		// Music was stopped by leGameOver, so it is restarted only when replaying from a game
		// over.
		if( gameStatus == GAMEOVER) {
			SoundManager.Instance.playMusic(SoundType.Music2, 0);
		}

		gameStatus = WAITPLAYER;
		
		panelGAMEOVER.SetActiveRecursively(false);
		panelWIN.SetActiveRecursively(false);
		
		timeAfterResume = 0.25f;
		init();
		VarsManager2.HidePub();
	}

	public void goReplaySurvival() {
		SoundManager.Instance.playSound(SoundType.Bouton);	
		SoundManager.Instance.playMusic(SoundType.Music2, 0);
		
		gameStatus = WAITPLAYER;
		
		panelRESULT.SetActiveRecursively(false);
		
		timeAfterResume = 0.25f;
		init();
		VarsManager2.HidePub();
	}
	
	public void goNext() {
		SoundManager.Instance.playSound(SoundType.Bouton);	
		// Level index 19 is treated as the last of a world: the game returns to the levels menu
		// with the rating prompt flagged.
		if(VarsManager2.Instance.level == 19) {
		VarsManager2.Instance.ask4rateAtLEVELS=true;
			setHOME();
			VarsManager2.HidePub();
			return;
		}
		VarsManager2.Instance.level++;
		
		timeAfterResume = 0.25f;
		
		init();
		
		panelWIN.SetActiveRecursively(false);
		VarsManager2.HidePub();
	}
	public void setMore() {
		SoundManager.Instance.playSound(SoundType.Bouton);	
		PluginScript.Instance.showMoreGames();
	}

	/// <summary>
	/// Turning sound on sets sfxGame only if music or sound is allowed globally; music restarts
	/// only when music is allowed.
	/// </summary>
	public void toggleMusicSon() {
		if(SaveManager.Instance.sfxGame){
			SaveManager.Instance.sfxGame = false;
			PluginScript.Instance.track("/boutonSonMusic/false");
			spriteMusicSon.GetComponent<UISprite>().spriteName = "btn_volume_off";
			SoundManager.Instance.stopMusic(0);
		}else{
			PluginScript.Instance.track("/boutonSonMusic/true");
			spriteMusicSon.GetComponent<UISprite>().spriteName = "btn_volume_on";
			if(SaveManager.Instance.music)
			{
				SaveManager.Instance.sfxGame = true;
				SoundManager.Instance.playMusic(SoundType.Music2, 0);
			}
			if(SaveManager.Instance.sound){
				SaveManager.Instance.sfxGame = true;
			}
		}
		
	}
	public void goRate() {
		PluginScript.Instance.rate();
	}

	/// <summary>
	/// Raises at most one star per call, at 20%, 45% and 73% of coin cells collected. With 30 cells
	/// and 14 collected (46.7%), the first star comes in one frame and the second in the next.
	/// </summary>
	private void updateEtoile() {
		float pourcentage = (float)collected/cptCollected;
		if(pourcentage >=0.2f && etoile<1) {
			etoile++;
			goStarA.GetComponent<EffetStar>().goStar();
		} else if(pourcentage>=0.45f && etoile<2) {
			etoile++;
			goStarB.GetComponent<EffetStar>().goStar();
		} else if(pourcentage>=0.73f && etoile<3) {
			etoile++;
			goStarC.GetComponent<EffetStar>().goStar();
		}
	}

	/// <summary>
	/// Keeps the best star count per world and level, clears any skipped flag, adds the run's gold
	/// to the stored total and unlocks the star achievements that apply.
	/// </summary>
	private void computeStar() {
		if(PlayerPrefs.HasKey("lvl_"+VarsManager2.Instance.world+"_"+VarsManager2.Instance.level)) {
			if(PlayerPrefs.GetInt("lvl_"+VarsManager2.Instance.world+"_"+VarsManager2.Instance.level)<etoile) {
				PlayerPrefs.SetInt("lvl_"+VarsManager2.Instance.world+"_"+VarsManager2.Instance.level, etoile);
				PluginScript.Instance.saveIntForCloudIOS("lvl_"+VarsManager2.Instance.world+"_"+VarsManager2.Instance.level,etoile);
			}
		} else {
			string key = "lvl_"+VarsManager2.Instance.world+"_"+VarsManager2.Instance.level;
			PlayerPrefs.SetInt(key, etoile);
			PluginScript.Instance.saveIntForCloudIOS("lvl_"+VarsManager2.Instance.world+"_"+VarsManager2.Instance.level,etoile);
		}

		if(PlayerPrefs.HasKey("skipped"+VarsManager2.Instance.world+VarsManager2.Instance.level)) {
			PlayerPrefs.DeleteKey("skipped"+VarsManager2.Instance.world+VarsManager2.Instance.level);
		}

		PlayerPrefs.SetInt("laTune", PlayerPrefs.GetInt("laTune")+gold);
		PluginScript.Instance.saveIntForCloudIOS("laTune", PlayerPrefs.GetInt("laTune"));

		if(etoile >=1) {
			panelAchiev.SetActiveRecursively(true);
			panelAchiev.GetComponent<AchievViewer>().setAchiev(12);
		} if(etoile >=2) {
			panelAchiev.SetActiveRecursively(true);
			panelAchiev.GetComponent<AchievViewer>().setAchiev(13);
		} if(etoile ==3) {
			panelAchiev.SetActiveRecursively(true);
			panelAchiev.GetComponent<AchievViewer>().setAchiev(14);
		}
		PlayerPrefs.Save();
	}

	public void computeResult() {
		// The distance is rounded before scaling: 123.46 gives (int)123.96 = 123, then 1230 points
		// plus gold and score.
		int survivalScore = gold+score+ (int)(distanceSurvival+0.5f)*10;
		
		bool doRecord;
		// The best distance is stored rounded to one decimal and counts as a record only if
		// strictly greater.
		if (PlayerPrefs.GetFloat("bestDistance") < (float)Math.Round(distanceSurvival, 1))
		{
			PlayerPrefs.SetFloat("bestDistance", (float)Math.Round(distanceSurvival, 1));
			doRecord=true;
		} else {
			doRecord = false;
		}
		PluginScript.Instance.saveIntForCloudIOS("bestDistance", (int)distanceSurvival);
		
		// The score is submitted to the leaderboard only when it beats the stored best.
		if(survivalScore > PlayerPrefs.GetInt("bestSurvival")) {
			PlayerPrefs.SetInt("bestSurvival",survivalScore);
			PluginScript.Instance.submitScore("com.renrivan.game.Animals.ScoreArcade", survivalScore);
		}
		PluginScript.Instance.saveIntForCloudIOS("bestSurvival", survivalScore);
		
		AnimFinManager.Instance.setResult( gold,  score, (int)(distanceSurvival+0.5f), survivalScore,  doRecord);

		PluginScript.Instance.track("/challenge/results/dist"+((int)(distanceSurvival+0.5f))+"/money"+gold);
		PlayerPrefs.Save();
	}
}
