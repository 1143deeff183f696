/*
 * Drives one shop tile. setItem stores the price, the state limits, the display mode and the
 * preview sprite, then updateState recomputes the current price and redraws the tile. The price
 * doubles with each owned state, and the tile shows as bought, affordable or greyed out. The
 * display mode chooses between an x1/x2 label, a +N label with a fill bar, a bar only, or nothing.
 * Buy and select taps are handed to ShopManager together with the tile's id.
 */
using UnityEngine;

public class Item_shop : MonoBehaviour {
	public int id;
	public string description;
	public UISprite background;
	public int initprix;
	public int prix;
	public GameObject labelPrix, petitePiece, apercu, spriteSelect, spriteBarre, spriteBarreB, spriteOK, labelx2, labelBuy, boutonBuy;
	public bool isBuyed;

	private float yMove;
	private bool yMoveSens;
	private int stateItem;
	private int stateMaxItem;
	private int showStateItem;
	public string identifier;
	public float level = 0.33f;

	void Start () {
	}

	public void setItem(int numb, string descr, int dollar, UIAtlas atl, string spriteN, float size, float offset, int state, int stateMax, int showState, string ident){
		id = numb;
		identifier = ident;
		initprix = dollar;
		stateMaxItem = stateMax;
		showStateItem = showState;

		// Needs initprix, stateMaxItem and showStateItem stored first, since updateState reads
		// them.
		updateState(state);
		
		description = descr;

		apercu.GetComponent<UISprite>().atlas = atl;
		apercu.GetComponent<UISprite>().spriteName = spriteN;
		apercu.transform.localPosition = new Vector3(0f, offset, -250f);
		apercu.GetComponent<UISprite>().MakePixelPerfect();
		// MakePixelPerfect gives the native size; that aspect ratio is kept while the height is
		// set to size.
		float ratio = apercu.transform.localScale.x / apercu.transform.localScale.y;
		apercu.transform.localScale = new Vector3(size*ratio, size, apercu.transform.localScale.z);
	}

	public void updateState(int state){
		// A state of -1 keeps the stored state, so the call only refreshes the price and visuals.
		if(state != -1){
			stateItem = state;
		}
		prix = initprix;
		// Doubling stops one step before the max: with initprix 100, stateMax 3 and state 3, only
		// i = 0 and i = 1 double, giving 400.
		for(int i = 0; i < stateItem;i++){
			if(i < stateMaxItem-1)
				prix *= 2;
		}

		// A price of 0 or less, or a maxed state, blanks the price; a price of -1 also removes the
		// buy button.
		if(prix <= 0 || stateItem >= stateMaxItem){
			labelPrix.GetComponent<UILabel>().text = "";
			petitePiece.GetComponent<UISprite>().alpha = 0;
			if(prix == -1)
				Destroy(boutonBuy);
		}else{
			labelPrix.GetComponent<UILabel>().text = prix.ToString("#,#");
		}

		// A price of -1 always greys the tile and leaves isBuyed as it was.
		if(prix != -1){
			if(stateItem < stateMaxItem){
				// If the int stored under laTune is below the price, the tile is greyed and the
				// buy label dimmed.
				if(PlayerPrefs.GetInt("laTune") < prix){
					background.spriteName = "vignette_nb";
					labelBuy.GetComponent<UILabel>().alpha = 0.8f;
				}else{
					background.spriteName = "vignette";
				}
				spriteOK.GetComponent<UISprite>().alpha = 0;
				isBuyed = false;
			}else{
				background.spriteName = "vignette";
				spriteOK.GetComponent<UISprite>().alpha = 1;
				isBuyed = true;
				Destroy(boutonBuy);
			}
		}else{
			background.spriteName = "vignette_nb";
			spriteOK.GetComponent<UISprite>().alpha = 0;
		}

		// Mode 1 removes both bars; a state above 2 leaves the label text unchanged.
		if(showStateItem == 1){
			Destroy(spriteBarre);
			Destroy(spriteBarreB);
			if(stateItem == 0)
				labelx2.GetComponent<UILabel>().text = "x1";
			else if(stateItem == 1 || stateItem == 2)
				labelx2.GetComponent<UILabel>().text = "x2";
		}else if(showStateItem == 2){
			labelx2.transform.localPosition = new Vector3(0f, labelx2.transform.localPosition.y, labelx2.transform.localPosition.z);
			labelx2.GetComponent<UILabel>().text = "+"+stateItem;
			// The bar fill is state over max, e.g. state 2 of 4 gives 0.5.
			if(stateItem == 0)
				level = 0;
			else
				level = stateItem/(float)stateMaxItem;
			spriteBarre.GetComponent<UIFilledSprite>().fillAmount = level;
		}else if(showStateItem == 3){
			Destroy(labelx2);
			if(stateItem == 0){
				level = 0;
			}else{
				level = stateItem/(float)stateMaxItem;
			}
			spriteBarre.GetComponent<UIFilledSprite>().fillAmount = level;
		}else{
			Destroy(spriteBarre);
			Destroy(spriteBarreB);
			Destroy(labelx2);
		}
	}

	void Update () {
	}

	public void setBuy(){
		// Passes the current price and state along with this tile.
		ShopManager.Instance.buyItem(id, prix, stateItem, this);
	}

	public void setSelect(){
		SoundManager.Instance.playSound (SoundType.Bouton);
		ShopManager.Instance.selectItem(id);
		spriteSelect.active = true;
	}

	public void setUnSelect(){
		spriteSelect.active = false;
	}

	public void hidePrice(){
	}
}
