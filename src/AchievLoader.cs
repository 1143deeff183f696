/*
 * Builds and refreshes a grid of 40 achievement entries from saved preferences. loadAchievements
 * clears the tagged children, makes one item per achievement with its localized title and text,
 * unlocked flag and image folder, reports unlocked ones to the plugin, then hides the grid.
 * updateAchievs later walks the same children to refresh each state and the unlocked-count label.
 * The static Instance points at the most recently awakened loader.
 */
using UnityEngine;

public class AchievLoader : MonoBehaviour {
	public GameObject item;
	public GameObject grid;
	public UILabel nbr;
	static AchievLoader instance = null;

	// Use this for initialization
	void Start () {
	
		loadAchievements();
	
	}
	
	public void loadAchievements(){
		// Walks backwards and unparents before Destroy, because Destroy only takes effect at frame
		// end and the child would otherwise still count in the grid.
		for (int j=grid.transform.GetChildCount()-1;j>=0;j-- ){
			if (grid.transform.GetChild(j).gameObject.tag == "itemAchiev"){
				GameObject obj = grid.transform.GetChild(j).gameObject;
				grid.transform.GetChild(j).parent = null;
				Destroy(obj);
			}
		}
		int i ;
		int cpt = 0 ;
		for (i=1; i<=40; i++){
			GameObject res =  Instantiate( item, new Vector3(0,0,0), Quaternion.identity) as GameObject;
			bool isAchiev = PlayerPrefs.HasKey("achiev"+i);
			if (isAchiev)
				PluginScript.Instance.submitAchievement("com.renrivan.game.Animals.achiev"+i);
				
			string folder = string.Empty;
			
			
			// Picks the image folder by number: 13 gets vignette_score, 16 gets vignette_skin, 1
			// or 25 gets vignette_defis, and 2 through 11 fall through to vignette_fruit.
			if(i>=12 && i<= 14 || i>=20 && i<= 22){
				folder = "vignette_score";
			}else if(i>=15 && i<= 19){
				folder = "vignette_skin";
			}else if(i>=23 && i<= 40 || i==1){
				folder = "vignette_defis";
			}else{
				folder = "vignette_fruit";
			}
			
			res.GetComponent<Item_achiev>().setAchiev(BaseTextManager.GetText("achievTitle"+i), BaseTextManager.GetText("achiev"+i), isAchiev, folder);
			
			if(i==40){
				res.GetComponent<Item_achiev>().smallerTitle();
			}else if (i == 7 && BaseTextManager.GetLang()=="pt-rBR"){
				res.GetComponent<Item_achiev>().smallerTitle();
			}else if (i == 11 && BaseTextManager.GetLang()=="pt-rBR"){
				res.GetComponent<Item_achiev>().smallerTitle();
			}
			
			if (isAchiev)
				cpt ++;
			res.transform.parent = grid.transform;
			res.transform.localScale = new Vector3(1f,1f,1f);
			res.transform.localPosition = new Vector3(0,0,0);
		}
		grid.GetComponent<UIGrid>().repositionNow=true;
		grid.SetActiveRecursively(false);
	}
	
	
	public void updateAchievs(){
		int ok = 0;
		int i;
		bool complet = true;
		for (i=0;i<=grid.transform.GetChildCount()-1;i ++ ){
			if (grid.transform.GetChild(i).gameObject.tag == "itemAchiev"){
				// Child index i maps to key achiev(i+1). Achievement 40 is counted and shown
				// through the viewer when every earlier tagged item is held.
				bool isAchiev = PlayerPrefs.HasKey("achiev"+(i+1));
				if (isAchiev){
					ok ++;
				}else if (i==39){
					if (complet){
						MenusManager.Instance.panelAchiev.SetActiveRecursively(true);
						MenusManager.Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(40);
						ok ++;
						isAchiev = true;
					}
				}else{
					complet = false;
				}
					
				grid.transform.GetChild(i).GetComponent<Item_achiev>().updateState(isAchiev);
			}
		}
		// i ends at the child count, so the label reads like 12/40 when the grid holds exactly the
		// 40 items.
		nbr.text= ok+"/"+i;
	}
	void Awake(){
		instance = this;
	}
	public static AchievLoader Instance
	{
		get{
			return instance;
		}
	}
}
