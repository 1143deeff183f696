/*
 * Animates the end-of-round screens frame by frame, with Update branching on the GameManager
 * status. In RESULT it counts gold, then distance, then total up to their targets. In WIN it pops
 * up to three stars one after another with particles and sounds, and in COFFRE it pulses the
 * chests and darkens an overlay. setResult, setWin and setCoffre reset the matching animation
 * state, and setCoffre also switches the status to COFFRE. Picking a chest rolls a gift, and
 * goOkCoffre applies that gift to PlayerPrefs and moves the status to GAMEOVER.
 */
using UnityEngine;

public class AnimFinManager : MonoBehaviour {
	
	public GameObject panelWin;
	public GameObject labelNewRecord;
	public GameObject labelResult;
	public UILabel labelTotalSurvival, labelDistSurvival, labelGoldSurvival, labelScoreSurvival;
	/// <summary>
	/// The displayed counters are floats so they can grow by fractions each frame; the int fields
	/// beside them hold the targets set by setResult.
	/// </summary>
	float totalSurvival, distSurvival, goldSurvival;
	int totalSurvivalF, distSurvivalF, goldSurvivalF;

	public UISprite spriteEtoileA, spriteEtoileB, spriteEtoileC;
	/// <summary>
	/// Star scale factors run from 0 to 1 and are multiplied by 90 to get the sprite size.
	/// </summary>
	float scaleEtoileA, scaleEtoileB, scaleEtoileC;
	/// <summary>
	/// Countdown that delays star pops: 0.5 s before the first star, 0.6 s after each of the next
	/// ones.
	/// </summary>
	float petitePause;

	public GameObject prefabParticule;	
	public UIButton coffreA, coffreB, coffreC;
	public UIButton btnOkCoffre;
	public UISprite effetCoffre;	
	public UILabel labelGift, labelHereIsGift;
	public GameObject btnOverHome, btnOverReplay, btnOverShop;
	public UISprite blackCoffre;
	float blackCoffreAlpha;
	float scaleCoffre;
	/// <summary>
	/// True until a chest is picked; turning it false shrinks the still-locked chests and blocks
	/// any further pick.
	/// </summary>
	bool scaleCoffreSens;
	float scaleLabelGift;
	/// <summary>
	/// Rolled value from 3 to 8; setThisCoffre picks the label from it and goOkCoffre picks the
	/// reward.
	/// </summary>
	int gift;
	/// <summary>
	/// Seconds left before the rating dialog may open; setResult and setWin reset it to 2.
	/// </summary>
	float timeAsk4Rate;

	/// <summary>
	/// Stars stay hidden until setWin turns on the earned ones.
	/// </summary>
	void Start(){
		spriteEtoileA.gameObject.active = false;
		spriteEtoileB.gameObject.active = false;
		spriteEtoileC.gameObject.active = false;
	}

	void Update() {

		if(timeAsk4Rate > 0){
			timeAsk4Rate -= Time.deltaTime;
		}
		// The counter is reset to 0 even when "yesAsk4Rate" exists, so the count starts again and
		// the dialog stays suppressed.
		if(timeAsk4Rate <= 0 && GameManager.Instance.cptAsk4Rate >= 5){
			if( GameManager.Instance.getStatus() == GameManager.Instance.RESULT || GameManager.Instance.getStatus() == GameManager.Instance.WIN){
				GameManager.Instance.cptAsk4Rate = 0;
				if( !PlayerPrefs.HasKey("yesAsk4Rate") ){
					GameManager.Instance.setDIALOGrating();
				}
			}
		}
		if( GameManager.Instance.getStatus() == GameManager.Instance.RESULT){
			// The counters are chained: distance starts only once gold has been clamped to its
			// target, and total only once distance has. Each counter grows by 1.2 × its target per
			// second, so it takes about 0.83 s whatever its size; for example, a target of 600 at
			// 60 fps adds 12 per frame.
			if(goldSurvival <= goldSurvivalF){
				goldSurvival += goldSurvivalF * 1.2f * Time.deltaTime;
				if(goldSurvival >= goldSurvivalF){
					goldSurvival = goldSurvivalF;
					if(distSurvival <= distSurvivalF){
						distSurvival += distSurvivalF * 1.2f * Time.deltaTime;
						if(distSurvival >= distSurvivalF){
							distSurvival = distSurvivalF;
							if(totalSurvival < totalSurvivalF){
								totalSurvival += totalSurvivalF * 1.2f* Time.deltaTime;
								if(totalSurvival > totalSurvivalF){
									totalSurvival = totalSurvivalF;
								}
							}
						}
					}
				}
			}
			labelGoldSurvival.text = "" + (int)goldSurvival;
			// The distance label gets a " x10" suffix.
			labelDistSurvival.text = "" + (int)distSurvival + " x10";
			labelTotalSurvival.text = "" + (int)totalSurvival;
		}
		else if( GameManager.Instance.getStatus() == GameManager.Instance.WIN){
			petitePause -= Time.deltaTime;
			// A star grows at 6 per second, about 0.17 s to full size. When it passes 1, it spawns
			// 8 particles at 45° steps (0 to 315), plays its sound, is clamped to 1 and restarts
			// the pause.
			if( (spriteEtoileA.gameObject.active) && (petitePause <= 0) && (scaleEtoileA < 1) ){
				scaleEtoileA += 6 * Time.deltaTime;
				if(scaleEtoileA > 1){
					for(int i = 0; i < 8; i++){
						GameObject lPart = Instantiate(prefabParticule , new Vector3(0,0,0) ,Quaternion.identity) as GameObject;
						lPart.GetComponent<Particule>().setParticule( spriteEtoileA.transform.localPosition.x, spriteEtoileA.transform.localPosition.y, lPart.GetComponent<Particule>().ETOILE, 45,45*i, panelWin.transform);
					}
					SoundManager.Instance.playSound(SoundType.StarA);
					scaleEtoileA = 1;
					petitePause = 0.6f;
				}
			}
			// Star B waits for A to reach full size and for the pause to run out; setWin never
			// activates B without A.
			if( (spriteEtoileB.gameObject.active) && (petitePause <= 0) && (scaleEtoileB < 1) && (scaleEtoileA >= 1) ){
				scaleEtoileB += 6 * Time.deltaTime;
				if(scaleEtoileB > 1){
					for(int i = 0; i < 8; i++){
						GameObject lPart = Instantiate(prefabParticule , new Vector3(0,0,0) ,Quaternion.identity) as GameObject;
						lPart.GetComponent<Particule>().setParticule( spriteEtoileB.transform.localPosition.x, spriteEtoileB.transform.localPosition.y, lPart.GetComponent<Particule>().ETOILE, 45,45*i, panelWin.transform);
					}
					SoundManager.Instance.playSound(SoundType.StarB);
					scaleEtoileB = 1;
					petitePause = 0.6f;
				}
			}
			if( (spriteEtoileC.gameObject.active) && (petitePause <= 0) && (scaleEtoileC < 1) && (scaleEtoileB >= 1) ){
				scaleEtoileC += 6 * Time.deltaTime;
				// Star C is the last one, so it does not restart the pause.
				if(scaleEtoileC > 1){
					for(int i = 0; i < 8; i++){
						GameObject lPart = Instantiate(prefabParticule , new Vector3(0,0,0) ,Quaternion.identity) as GameObject;
						lPart.GetComponent<Particule>().setParticule( spriteEtoileC.transform.localPosition.x, spriteEtoileC.transform.localPosition.y, lPart.GetComponent<Particule>().ETOILE, 45,45*i, panelWin.transform);
					}
					SoundManager.Instance.playSound(SoundType.StarC);
					scaleEtoileC = 1;
				}
			}
			// The scale is applied only to active stars, reaching 90 at full size.
			if(spriteEtoileA.gameObject.active == true)
				spriteEtoileA.transform.localScale = new Vector3(scaleEtoileA * 90,scaleEtoileA * 90, 1);
			if(spriteEtoileB.gameObject.active == true)
				spriteEtoileB.transform.localScale = new Vector3(scaleEtoileB * 90,scaleEtoileB * 90, 1);
			if(spriteEtoileC.gameObject.active == true)
				spriteEtoileC.transform.localScale = new Vector3(scaleEtoileC * 90,scaleEtoileC * 90, 1);

		}
		else if( GameManager.Instance.getStatus() == GameManager.Instance.COFFRE){		
			// Chests grow toward 1 at 5 per second before a pick and shrink toward 0 afterwards.
			if(scaleCoffreSens){
				scaleCoffre += 5 * Time.deltaTime;
				if(scaleCoffre > 1)scaleCoffre = 1;
			}else{
				scaleCoffre -= 5 * Time.deltaTime;
				if(scaleCoffre < 0)scaleCoffre = 0;
			}	
			// Before a pick, the alpha passes 0.3 and snaps to 0.6 on every frame, so it holds at
			// 0.6. After a pick it climbs past 0.7 and holds at 0.8 the same way; since neither
			// value reaches 1, this branch keeps running.
			if(blackCoffreAlpha < 1){
				blackCoffreAlpha += 2 * Time.deltaTime;
				if(blackCoffreAlpha > 0.3f && scaleCoffreSens)blackCoffreAlpha = 0.6f;
				if(blackCoffreAlpha > 0.7f && !scaleCoffreSens)blackCoffreAlpha = 0.8f;
			}
			// Only chests still showing the locked sprite are scaled, so the opened chest keeps
			// its size while the others shrink.
			if(coffreA.tweenTarget.GetComponent<UISprite>().spriteName == "coffre_lock"){
				coffreA.tweenTarget.transform.localScale = new Vector3(scaleCoffre * 200, scaleCoffre * 200 , coffreA.tweenTarget.transform.localScale.z);
			}
			if(coffreB.tweenTarget.GetComponent<UISprite>().spriteName == "coffre_lock"){
				coffreB.tweenTarget.transform.localScale = new Vector3(scaleCoffre * 200, scaleCoffre * 200 , coffreA.tweenTarget.transform.localScale.z);
			}
			if(coffreC.tweenTarget.GetComponent<UISprite>().spriteName == "coffre_lock"){
				coffreC.tweenTarget.transform.localScale = new Vector3(scaleCoffre * 200, scaleCoffre * 200 , coffreA.tweenTarget.transform.localScale.z);
			}
			
			blackCoffre.alpha = blackCoffreAlpha;

			// The gift label grows to scale 48 in 0.5 s.
			if(scaleLabelGift < 1){
				scaleLabelGift += 2 * Time.deltaTime;
				if(scaleLabelGift > 1)scaleLabelGift = 1;
			}
			labelGift.transform.localScale = new Vector3(scaleLabelGift * 48, scaleLabelGift * 48 , labelGift.transform.localScale.z);
		}
	}

	/// <summary>
	/// Zeroes the displayed counters so Update counts up from 0. It stores the targets, starts the
	/// 2-second rating delay and shows either the new-record label or the result label.
	/// </summary>
	public void setResult(int goldSurvival_, int scoreSurvival_, int distSurvival_, int totalSurvival_, bool showNewRecord){
			goldSurvival = 0;
			distSurvival = 0;
			totalSurvival = 0;
			goldSurvivalF = goldSurvival_;
			distSurvivalF = distSurvival_;
			totalSurvivalF = totalSurvival_;	
			timeAsk4Rate = 2;
			if(showNewRecord){
				labelNewRecord.active = true;
				labelResult.active = false;
			}else{
				labelNewRecord.active = false;
				labelResult.active = true;
			}
	}
	/// <summary>
	/// Activates stars 1 through etoile; for example, 2 shows A and B. Scales are set to 0 and
	/// applied right away so active stars start invisible.
	/// </summary>
	public void setWin(int etoile){
		if(etoile >= 1)spriteEtoileA.gameObject.active = true;
		else spriteEtoileA.gameObject.active = false;
		if(etoile >= 2)spriteEtoileB.gameObject.active = true;
		else spriteEtoileB.gameObject.active = false;
		if(etoile >= 3)spriteEtoileC.gameObject.active = true;
		else spriteEtoileC.gameObject.active = false;
				
		scaleEtoileA = 0;
		scaleEtoileB = 0;
		scaleEtoileC = 0;
		if(spriteEtoileA.gameObject.active == true)
			spriteEtoileA.transform.localScale = new Vector3(scaleEtoileA * 90,scaleEtoileA * 90, 1);
		if(spriteEtoileB.gameObject.active == true)
			spriteEtoileB.transform.localScale = new Vector3(scaleEtoileB * 90,scaleEtoileB * 90, 1);
		if(spriteEtoileC.gameObject.active == true)
			spriteEtoileC.transform.localScale = new Vector3(scaleEtoileC * 90,scaleEtoileC * 90, 1);
		// The first star waits half a second before it pops.
		petitePause = 0.5f;

		timeAsk4Rate = 2;
	}

	/// <summary>
	/// Shows the game-over panel with its buttons hidden until goOkCoffre. It resets all chests to
	/// locked at scale 0, and the COFFRE status then lets Update animate them.
	/// </summary>
	public void setCoffre(){
		GameManager.Instance.panelGAMEOVER.SetActiveRecursively(true);
		btnOverHome.SetActiveRecursively(false);
		btnOverShop.SetActiveRecursively(false);
		btnOverReplay.SetActiveRecursively(false);

		GameManager.Instance.panelCOFFRE.SetActiveRecursively(true);
		labelGift.gameObject.active = false;

		scaleCoffre = 0;
		scaleCoffreSens = true;
		coffreA.tweenTarget.transform.localScale = new Vector3(scaleCoffre * 200, scaleCoffre * 200 , coffreA.tweenTarget.transform.localScale.z);
		coffreB.tweenTarget.transform.localScale = new Vector3(scaleCoffre * 200, scaleCoffre * 200 , coffreA.tweenTarget.transform.localScale.z);
		coffreC.tweenTarget.transform.localScale = new Vector3(scaleCoffre * 200, scaleCoffre * 200 , coffreA.tweenTarget.transform.localScale.z);
		
		coffreA.tweenTarget.GetComponent<UISprite>().spriteName = "coffre_lock";
		coffreB.tweenTarget.GetComponent<UISprite>().spriteName = "coffre_lock";
		coffreC.tweenTarget.GetComponent<UISprite>().spriteName = "coffre_lock";
		btnOkCoffre.gameObject.SetActiveRecursively(false);
		effetCoffre.gameObject.active = false;

		GameManager.Instance.setStatus(GameManager.Instance.COFFRE);
		
		blackCoffre.gameObject.active = true;
		blackCoffreAlpha = 0;
		blackCoffre.alpha = blackCoffreAlpha;
	}
	/// <summary>
	/// The three chest buttons share setThisCoffre.
	/// </summary>
	public void goCoffreA(){
		setThisCoffre(coffreA);
	}
	public void goCoffreB(){
		setThisCoffre(coffreB);
	}
	public void goCoffreC(){
		setThisCoffre(coffreC);
	}
	/// <summary>
	/// Only the first pick does anything, because scaleCoffreSens is set false at the end.
	/// </summary>
	void setThisCoffre(UIButton coffre){

		if(scaleCoffreSens){
			SoundManager.Instance.playSound(SoundType.Bouton);
			GameManager.Instance.panelAchiev.SetActiveRecursively(true);
			GameManager.Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(38);
			// Random.value × 6 truncated gives 0 to 5 for values below 1, so gift is 3 to 8.
			// Values 3, 4 and 5 share the smallest prize, which is half of those outcomes.
			gift = 3 + (int)(Random.value * 6);

			labelGift.gameObject.active = true;
			labelGift.transform.localPosition = new Vector3(coffre.transform.localPosition.x ,labelGift.transform.localPosition.y, labelGift.transform.localPosition.z);
			scaleLabelGift = 0;		
			labelGift.transform.localScale = new Vector3(scaleLabelGift * 48, scaleLabelGift * 48 , labelGift.transform.localScale.z);

			if(gift <= 5)
				labelGift.text = BaseTextManager.GetText("bonusCoffre0");
			else if(gift == 6)
				labelGift.text = BaseTextManager.GetText("bonusCoffre1");
			else if(gift == 7)
				labelGift.text = BaseTextManager.GetText("bonusCoffre2");
			else if(gift == 8)
				labelGift.text = BaseTextManager.GetText("bonusCoffre3");

			// Unlocking the sprite excludes this chest from the shrink scaling in Update.
			coffre.tweenTarget.GetComponent<UISprite>().spriteName = "coffre_unlock";
			labelHereIsGift.gameObject.active = false;
			effetCoffre.gameObject.active = true;
			effetCoffre.transform.localPosition = new Vector3(coffre.transform.localPosition.x ,effetCoffre.transform.localPosition.y, effetCoffre.transform.localPosition.z);
			btnOkCoffre.gameObject.SetActiveRecursively(true);
		}
		// Set even after a pick, starting the shrink of the locked chests and the darker overlay.
		scaleCoffreSens = false;
	}
	/// <summary>
	/// Restores the buttons, moves the status to GAMEOVER and grants the rolled gift. Gift 5 or
	/// below adds 10 to "laTune", 6 adds 200, 7 calls reviveGift and 8 sets the "bonusBoost" flag.
	/// </summary>
	public void goOkCoffre(){
		SoundManager.Instance.playSound(SoundType.Bouton);
		GameManager.Instance.panelCOFFRE.SetActiveRecursively(false);
		btnOverHome.SetActiveRecursively(true);
		btnOverShop.SetActiveRecursively(true);
		btnOverReplay.SetActiveRecursively(true);

		GameManager.Instance.setStatus(GameManager.Instance.GAMEOVER);

		if(gift <= 5){
			PlayerPrefs.SetInt("laTune", PlayerPrefs.GetInt("laTune") + 10);
		}else if(gift == 6){
			PlayerPrefs.SetInt("laTune", PlayerPrefs.GetInt("laTune") + 200);
		}else if(gift == 7){
			GameManager.Instance.reviveGift();
		}else if(gift == 8){
			PlayerPrefs.SetInt("bonusBoost", 1);
		}
				
		// Pushes the "laTune" total to cloud storage after any change from the gift above.
		PluginScript.Instance.saveIntForCloudIOS("laTune", PlayerPrefs.GetInt("laTune"));
		
		// The ad calls run for every gift except 7.
		if(gift != 7){
			VarsManager2.HidePub();
			VarsManager2.ShowPub(0);
		}
		// Writes the PlayerPrefs changes above to disk.
		PlayerPrefs.Save();
	}

	private static AnimFinManager instance = null;
	/// <summary>
	/// Each Awake overwrites the static reference, so Instance is null before any Awake and holds
	/// the latest instance after.
	/// </summary>
	void Awake() {
		instance = this;
	}
	public static AnimFinManager Instance {
		get {
			return instance;
		}
	}
}
