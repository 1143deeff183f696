/*
 * Sets up one level thumbnail from a completion code and then bobs it up and down every frame.
 * setLevel stores the level, picks a random bob offset and direction, and chooses label
 * visibility, tap collider and sprite from the code and the skipped flag. Update keeps the bob
 * anchored to the item's current height.
 */
using UnityEngine;

public class Item_levels : MonoBehaviour {
	public int index;
	public int world;
	public UILabel num;
	public GameObject image;

	private float yMove;
	private bool yMoveSens;
	private float yInit = -1f;

	void Start () {
	
	}

	public void setLevel(int number, int w, int e){
		index = number;
		world = w;
		// Random start offset in [-0.007, 0.007), the same range Update bounces within.
		yMove = Random.value*2f*0.007f-0.007f;
		if((int)(Random.value*2) == 1){yMoveSens = true;}else{yMoveSens = false;}

		// A level with a skipped key stays numbered and tappable even when e is -2.
		bool skiped = PlayerPrefs.HasKey("skipped"+world+number);

		//Pas debloqué
		if(e == -2 && !skiped){
			num.alpha = 0;
			gameObject.GetComponent<Collider>().enabled = false;
		}else{
			num.text = ""+(number+1);
		}

		// Sprite priority: e of 0 or more picks vignette_finished_e (e = 2 gives
		// vignette_finished_2), then skipped, then -1, then -2.
		if(e >= 0){
			image.GetComponent<UISprite>().spriteName = "vignette_finished_"+e;
		}else if(skiped){
			image.GetComponent<UISprite>().spriteName = "vignette_unlocked";
		}else if(e == -1){
			image.GetComponent<UISprite>().spriteName = "vignette_finished_0";
		}else if(e == -2){
			image.GetComponent<UISprite>().spriteName = "vignette_locked";
		}
	}

	void Update () {
		//position Y min et max pour l'animation
		if(transform.position.y != 0 && yInit == -1){
			yInit = transform.position.y;
		}
		// A jump larger than the bob's full span (2 × 0.007 = 0.014) means the item was moved, so
		// the anchor follows it.
		if(Mathf.Abs(transform.position.y - yInit) > 0.007f*2){
			yInit = transform.position.y;
		}

		//Move les vignettes de haut en bas
		if(yMoveSens){
			yMove += 0.05f*Time.deltaTime;
			transform.position = new Vector3(transform.position.x, yInit+yMove, 0);
			if(yMove > 0.007f){
				yMove = 0.007f;
				yMoveSens = false;
			}
		}else{
			yMove -= 0.05f*Time.deltaTime;
			transform.position = new Vector3(transform.position.x, yInit+yMove, 0);
			if(yMove < -0.007f){
				yMove = -0.007f;
				yMoveSens = true;
			}
		}
	}
}
