/*
 * Runs one photographer that rises from below the play area, pauses, triggers a flash and drops
 * away, unless the player taps it first. Start sizes it, places it on a random side and calls
 * upTapPhoto. Update then moves it through the rise, the pause and the descent, or after a tap
 * shrinks it, darkens it and sinks it. touch raycasts the first touch against layer 11. A hit
 * inside the sprite, while the pause timer runs and canTapPhoto allows it, records the tap, spawns
 * a Paf and counts taps in PlayerPrefs; the tenth tap shows achievement 32.
 */
using UnityEngine;

public class Paparazzi : MonoBehaviour {
	public GameObject prefabPaf;
	private UISprite sprite;
	private int etape; //0 = monte, 1 = disparait
	private float petitePause;
	private bool tap;
	private float scaleTapX;
	private float scaleTapY;
	private float posTapY;
	private float fadeTap = 1f;

	void Start () {
		sprite = GetComponent<UISprite>();
		gameObject.transform.parent = GameManager.Instance.panelA.transform;
		
		float sizeW = 2.1f;
		sprite.MakePixelPerfect();
		float ratio = sprite.transform.localScale.x / sprite.transform.localScale.y;
		// Height is fixed at 2.1 units and width follows the native aspect ratio.
		transform.localScale = new Vector3(sizeW*ratio, sizeW, transform.localScale.z);
		
		float px;
		// Picks a random side, with x inset from limMonde by the full width plus 0.20.
		if((int)(Random.value*2)== 1){
			px = GameManager.Instance.limMonde-transform.localScale.x-0.20f;
		}else{
			px = -GameManager.Instance.limMonde+transform.localScale.x+0.20f;
		}
		// The centre is half a height below y = -2, so the sprite's top edge starts at -2.
		transform.localPosition = new Vector3(px, -2f-transform.localScale.y/2, 0);

		etape = 0;
		petitePause = 0.2f;

		GameManager.Instance.upTapPhoto();
	}

	#region update
	void Update () {
		//TOUCH
		if(!tap){
			touch();
		}

		if(tap){
			//RESCALE TAP
			if(scaleTapY <= 0){
				Destroy(gameObject);
			}
			scaleTapY -= 4f * Time.deltaTime;
			if(scaleTapY < 0) scaleTapY = 0;
			scaleTapX -= 0.4f * Time.deltaTime;
			
			//Fade
			fadeTap -= 0.6f*Time.deltaTime;
			if(fadeTap < 0) fadeTap = 0;
			transform.localScale = new Vector3(scaleTapX, scaleTapY, transform.localScale.z);
			// Darkens the RGB channels toward black while alpha stays at 1.
			GetComponent<UISprite>().color = new Color(fadeTap, fadeTap, fadeTap, 1f);
							
			posTapY -= 3 * Time.deltaTime;
			transform.localPosition = new Vector3(transform.localPosition.x, posTapY, 0);
		}else{
			// Rises at 4.5 units per second until its bottom edge reaches -limMondeV; clamping
			// there sets etape to -1, which sends later frames into the pause branch.
			if(etape == 0 && transform.localPosition.y < -GameManager.Instance.limMondeV+transform.localScale.y/2){
				//MOVE
				float py = transform.localPosition.y + 4.5f * Time.deltaTime;
				transform.localPosition = new Vector3(transform.localPosition.x, py, transform.localPosition.z);
			
				//si il est hors des bordures, on clamp
				if(transform.localPosition.y > -GameManager.Instance.limMondeV+transform.localScale.y/2){
					transform.localPosition = new Vector3(transform.localPosition.x, -GameManager.Instance.limMondeV+transform.localScale.y/2, transform.localPosition.z);
					etape = -1;
				}
			}else{
				//PETITE PAUSE
				if(petitePause > 0){
					petitePause -= Time.deltaTime;
					// The flash fires once, when the 0.2 s pause runs out.
					if(petitePause <= 0){
						GameManager.Instance.setFlash(1f);
						etape = 1;
					}
				}else{
					if(etape == 1){
						float py = transform.localPosition.y + -3.5f * Time.deltaTime;
						transform.localPosition = new Vector3(transform.localPosition.x, py, transform.localPosition.z);
						// Removed once it is back below its starting height.
						if(transform.localPosition.y < -2-transform.localScale.y/2){
							Destroy(gameObject);
						}
					}
				}
			}
		}
	}
	#endregion

	#region touchScreen
	private void touch(){

		Vector2 touchPosition = new Vector2(0,0);
		
		bool isTouching = false;
		
		isTouching = (Input.touchCount > 0) ;
		
		if( isTouching )
		{
			touchPosition = Input.GetTouch(0).position;
		}
		
		if( isTouching )
		{
			Ray ray = Camera.main.ScreenPointToRay(touchPosition);
			RaycastHit hit;
			// Only colliders on layer 11 are hit.
			if( Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 11) )
			{
				if(hit.point.y <= -0.5f){
					// Accepts x within 45% of the width on either side of the centre.
					if(hit.point.x < transform.localPosition.x+transform.localScale.x*0.45){
						if(hit.point.x > transform.localPosition.x-transform.localScale.x*0.45){
							// Taps count only while petitePause is positive, which covers the rise
							// as well, since it starts at 0.2.
							if(petitePause > 0){//Si on tap bien dedans
								if(GameManager.Instance.canTapPhoto()){//Si aucun autre tap
									tap = true;
									scaleTapX = transform.localScale.x;
									scaleTapY = transform.localScale.y;
									posTapY = transform.localPosition.y;
									GameObject paf = Instantiate(prefabPaf, new Vector3(hit.point.x, hit.point.y, -45f), Quaternion.identity) as GameObject;
									paf.GetComponent<Paf>().setPaf(hit.point.x, hit.point.y);
									SoundManager.Instance.playSound(SoundType.TapPaparazzi);
									PlayerPrefs.SetInt("tapPaparazzi", PlayerPrefs.GetInt("tapPaparazzi")+1);
									PlayerPrefs.Save();
									RumbleCam.Instance.setRumble(0.1f, 0.1f, 3);

									// The check is for exactly 10, so the achievement panel opens
									// only on the tenth tap.
									if(PlayerPrefs.GetInt("tapPaparazzi") == 10){
										GameManager.Instance.panelAchiev.SetActiveRecursively(true);
										GameManager.Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(32);
									}
								}
							}
						}
					}
				}
			}
		}
	}
	#endregion
}
