/*
 * Fills one achievement row: setAchiev writes the title and description labels, shows or hides the
 * check sprite through its alpha and picks the thumbnail sprite, and updateState later toggles
 * only the check.
 */
using UnityEngine;

public class Item_achiev : MonoBehaviour {
	public UILabel titre;
	public UILabel descr;
	public GameObject spriteOk;
	public GameObject spriteVignette;

	void Start () {
	}
	
	public void setAchiev(string t, string d, bool ok, string vignetteN){
		titre.text = t;
		descr.text = d;
		if(ok){
			spriteOk.GetComponent<UISprite>().alpha = 1;
		}else{
			spriteOk.GetComponent<UISprite>().alpha = 0;
		}
		spriteVignette.GetComponent<UISprite>().spriteName = vignetteN;
	}


	public void updateState(bool ok){
		if(ok){
			spriteOk.GetComponent<UISprite>().alpha = 1;
		}else{
			spriteOk.GetComponent<UISprite>().alpha = 0;
		}
	}

	public void smallerTitle(){
		// Sets a fixed scale rather than one relative to the current size, so calling it twice has
		// the same effect as calling it once.
		titre.transform.localScale = new Vector3(30f, 36f, 0f);
	}

	void Update () {
	
	}

}
