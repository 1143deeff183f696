/*
 * Runs the loading screen: it shows the selected animal, a random tip and an animated "loading"
 * label. After about one second it starts loading a scene chosen from VarsManager2,
 * asynchronously. Awake first points each reference font at the replacement set for the current
 * language.
 */
using UnityEngine;
using System.Collections.Generic;


public class LoadingManager : MonoBehaviour {
	
	public UILabel labelLoading;
	public UILabel labelTips;
	
	private float timeLoading;
	private float timePetitPoint;
	private int petitPoint;
	
	public UISprite spriteElephant;
	public UISprite spritePanther;
	public UISprite spritePingouin;
	public UISprite spriteLion;
	public UISprite spritePanda;
	public UISprite spriteGirafe;
	
	public List<UIFont> listFontRef;
	public List<FontReplace> listFontReplacement;
	
	void Start () {
		loadAnimal();
		timeLoading = 1;
		petitPoint = 2;	
		
		// Scales Random.value by 12 and truncates it to pick a tips key index.
		int tip = (int)(Random.value * 12);
		labelTips.text = BaseTextManager.GetText("tips"+tip);
	}
	
	void loadAnimal(){
		// selectedAni defaults to 1, and each value from 1 to 6 moves one sprite to (0,95,0);
		// other values move none.
		if(PlayerPrefs.GetInt("selectedAni",1) == 1){
			spriteLion.transform.localPosition = new Vector3(0,95,0);	
		}
		if(PlayerPrefs.GetInt("selectedAni",1) == 2){
			spritePanda.transform.localPosition = new Vector3(0,95,0);	
		}
		if(PlayerPrefs.GetInt("selectedAni",1) == 3){
			spriteElephant.transform.localPosition = new Vector3(0,95,0);	
		}
		if(PlayerPrefs.GetInt("selectedAni",1) == 4){
			spritePanther.transform.localPosition = new Vector3(0,95,0);	
		}
		if(PlayerPrefs.GetInt("selectedAni",1) == 5){
			spriteGirafe.transform.localPosition = new Vector3(0,95,0);	
		}
		if(PlayerPrefs.GetInt("selectedAni",1) == 6){
			spritePingouin.transform.localPosition = new Vector3(0,95,0);	
		}
	}
	
	void Update () {
		if(timeLoading>0 ){
			timeLoading-=Time.deltaTime;	
		}
		
		
		// timePetitPoint starts at 0, so the first frame already draws the dots; petitPoint starts
		// at 2, giving three dots, then cycles 0 to 3 every 0.3 seconds.
		timePetitPoint-=Time.deltaTime;
		if(timePetitPoint<=0){
			petitPoint++;
			if(petitPoint>3){
				petitPoint = 0;	
			}
			labelLoading.text = BaseTextManager.GetText("loading");
			for(int i = 0 ; i<petitPoint ; i++){
				labelLoading.text+=".";
			}
			timePetitPoint = 0.3f;
		}
		
		
		
		// Once the countdown passes zero it is set to 0, so this block runs only once; a loadScene
		// value other than 0 or 1 loads nothing.
		if(timeLoading<0){
			if(VarsManager2.Instance == null){
				Application.LoadLevelAsync("scene_menu");
			}else{
				if(VarsManager2.Instance.loadScene == 0){
					Application.LoadLevelAsync("scene_jeu2");	
				}else if(VarsManager2.Instance.loadScene == 1){
					Application.LoadLevelAsync("scene_menu");	
				}
			}
			timeLoading = 0;
		}
	}
	
	void Awake(){
		// A matching language applies its fonts and stops the loop; if none matches, the last
		// entry is used. Each listFont is read by the same index as listFontRef.
		for(int k = 0 ; k<listFontReplacement.Count ; k++){
			if(k==listFontReplacement.Count-1){
				for(int i = 0 ; i<listFontRef.Count ; i++){
					listFontRef[i].replacement = listFontReplacement[k].listFont[i];
				}		
			}else if(listFontReplacement[k].lng == BaseTextManager.GetLang()){
				for(int i = 0 ; i<listFontRef.Count ; i++){
					listFontRef[i].replacement = listFontReplacement[k].listFont[i];
				}
				break;
			}
		}
	}
}
