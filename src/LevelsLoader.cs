/*
 * Builds the level-select grid for one world: it clears the old level buttons, creates 20 new
 * ones, and gives each a state worked out from PlayerPrefs keys. It also adds up the stars and
 * updates the labels. Start restores the last world played, and leftWorld/rightWorld save the new
 * world, rebuild the grid and refresh the arrow buttons.
 */
using UnityEngine;

public class LevelsLoader : MonoBehaviour {
	
	public UIButton item;
	public GameObject grid;
	public GameObject menuManager;
	
	public UILabel labelWorld;
	public UILabel labelNbEtoile;
	
	public UISprite bg;
	
	public bool isLoaded;
	
	public int world;
	public UIButton boutonLeft;
	public UIButton boutonRight;
	
	private static LevelsLoader instance=null;
	
	
	void Start () {
		world = PlayerPrefs.GetInt("lastWorldPlay");
		loadItem();
		updateBoutonWorld();
	}
	
	
	
	public void loadItem(){
		isLoaded=false;
		int i;
		int nbEtoile =0;
		// Walks backwards because detaching a child shifts the indices of the children after it;
		// detaching before the deferred Destroy keeps the dead button out of the grid's
		// repositioning.
		for (int k=grid.transform.GetChildCount() -1 ; k >= 0 ; k--) {
			if(grid.transform.GetChild(k).gameObject.tag =="lvl"){
				GameObject child = grid.transform.GetChild(k).gameObject;
				grid.transform.GetChild(k).parent = null;
				Destroy(child);
			}
		}
		
		int result;
		// Each entry takes its saved value if present; otherwise -1 or -2 is passed to setLevel.
		for(i=0;i<20;i++){
			UIButton ins = Instantiate(item,new Vector3(0,0,0),Quaternion.identity) as UIButton;
			ins.transform.parent = grid.transform;
			ins.transform.localScale = new Vector3(1,1,1);

			if(PlayerPrefs.HasKey("lvl_"+world+"_"+i)){
				result=PlayerPrefs.GetInt("lvl_"+world+"_"+i);
			}else{
				// Checks for the previous level's score or skip key, e.g. world 2, i 5 checks
				// "lvl_2_4" and "skipped24"; world+i-1 == -1 holds only for world 0, level 0.
				if(PlayerPrefs.HasKey("lvl_"+world+"_"+(i-1)) || PlayerPrefs.HasKey("skipped"+world+(i-1)) || world+i-1 == -1){
					result=-1;
				}else{
					if(i==0){
						//on voit si le monde d'avant est fini
						if(PlayerPrefs.HasKey("lvl_"+(world-1)+"_19") || PlayerPrefs.HasKey("skipped"+(world-1)+(19)) || world+i-1 == -1){
							result=-1;
						}else{
							result=-2;
						}
					}else{
						result=-2;
					}
				}
			}
			ins.GetComponent<Item_levels>().setLevel(i,world,result);
			ins.GetComponent<UIButtonMessage>().target = menuManager;
			// Negative states add nothing to the star total, whose denominator is fixed at 60.
			if(result>0){
				nbEtoile+=result;
			}
			
		}
		

		// Hides the grid when the levels screen isn't showing.
		if(MenusManager.Instance.currentScreen != MenusManager.Instance.LEVELS){
			grid.SetActiveRecursively(false);	
		}
		
		labelWorld.text = BaseTextManager.GetText("world")+" "+(world+1);
		labelNbEtoile.text = nbEtoile+"/60";
		
		grid.GetComponent<UIGrid>().repositionNow = true;
		
		
		isLoaded=true;
		
	}
	
	public void repoItems(){
		grid.GetComponent<UIGrid>().repositionNow = true;
	}
	
	public void rightWorld(){
		if(world< (VarsManager2.Instance.NBWORLD - 1)){
			world++;
			PlayerPrefs.SetInt("lastWorldPlay",world);
			PlayerPrefs.Save();
			loadItem();
			updateBoutonWorld();
		}
		SoundManager.Instance.playSound(SoundType.Bouton);
	}
	
	public void leftWorld(){
		if(world>0){
			world--;
			PlayerPrefs.SetInt("lastWorldPlay",world);
			PlayerPrefs.Save();
			loadItem();
			updateBoutonWorld();
		}
		SoundManager.Instance.playSound(SoundType.Bouton);
	}
	
	/// <summary>
	/// The arrows are disabled at the world range ends, 0 and NBWORLD-1.
	/// </summary>
	private void updateBoutonWorld(){
		if(world==0){
			boutonLeft.isEnabled = false;
		}else{
			boutonLeft.isEnabled = true;
		}
		
		if(world ==(VarsManager2.Instance.NBWORLD - 1)){
			boutonRight.isEnabled = false;
		}else{
			boutonRight.isEnabled = true;
		}
	}
	
	void Update () {
	}
	
	void Awake(){
		instance=this;
	}
	
	public static LevelsLoader Instance {
		get {
			return instance;
		}
	}
}
