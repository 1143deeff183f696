/*
 * A falling rock or spike dropped above the player's x. setRocher places it, sets a 1.5 s delay
 * and spawns a warning marker. Update counts down only in play, applies gravity, tests for a hit
 * each frame, and removes the rock on a hit, on leaving the bottom, or when the game leaves play
 * and pause. A rock that passes close above the player without hitting counts as a near miss
 * toward three achievements.
 */
using UnityEngine;

public class Rocher : MonoBehaviour {
	private UISprite sprite;
	public GameObject prefabAttention;
	public GameObject attention;
	private Vector2 vel;
	private float startTime;
	private int type;
	private float lastXAntiTeleport;
	private bool deJustesse;
	// Use this for initialization
	void Start () {
	
	}
	// Update is called once per frame
	void Update () {
		//if exit (pause / game over)
		if (GameManager.Instance.getStatus() != GameManager.Instance.GAME && GameManager.Instance.getStatus() != GameManager.Instance.PAUSE){
			// Any status other than play or pause ends the rock; its warning is removed first so
			// it is not left on screen.
			if(attention!=null){
				attention.GetComponent<scriptAttention>().del();
			}
			
			Destroy(gameObject);
			return;
		}
		
		//timer
		if (GameManager.Instance.getStatus() == GameManager.Instance.GAME){
			// Counts down only in play, so pausing holds the drop delay.
			startTime -= Time.deltaTime;
		}
		
		
		//rocher tombe
		if (GameManager.Instance.getStatus() == GameManager.Instance.GAME && startTime <=0)
			updateMove();
		
		//collisions
		updateCol();
		
	}
	
	void updateMove(){
		Vector3 posit = transform.localPosition;
		// Constant acceleration of -7: with dt 0.1 and vel.y -1, the step is -0.1 - 0.035 =
		// -0.135, then vel.y becomes -1.7.
		posit.y += -7 * Time.deltaTime * Time.deltaTime / 2 + vel.y * Time.deltaTime;
		vel.y += -7 * Time.deltaTime;
		
		posit.x += vel.x * Time.deltaTime;
		transform.localPosition = posit;
		
		//delete attention si on rencontre le haut
		if (transform.localPosition.y < 0){
			if (attention!=null){
				attention.GetComponent<scriptAttention>().del();
			}
			
		}
		
		//dispawn
		if (transform.localPosition.y < -GameManager.Instance.limMondeV - transform.localScale.y/2){
			//de justesse
			if (deJustesse){
				GameManager.Instance.goPlayer.GetComponent<Player>().setBlink();
				PlayerPrefs.SetInt("deJustesse", PlayerPrefs.GetInt("deJustesse")+1);
				PlayerPrefs.Save();
				if (PlayerPrefs.GetInt("deJustesse")==5){
					GameManager.Instance.panelAchiev.SetActiveRecursively(true);
					GameManager.Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(34);
				}
				if (PlayerPrefs.GetInt("deJustesse")==25){
					GameManager.Instance.panelAchiev.SetActiveRecursively(true);
					GameManager.Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(35);
				}
				if (PlayerPrefs.GetInt("deJustesse")==50){
					GameManager.Instance.panelAchiev.SetActiveRecursively(true);
					GameManager.Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(36);
				}
			}
			Destroy(gameObject);
		}
	}
	
	void updateCol(){
		if(!GameManager.Instance.goPlayer.active)
			return;
		float hautPlayer = GameManager.Instance.goPlayer.transform.localPosition.y - 0.05f;
		
		//hauteur player
		if (transform.localPosition.y < hautPlayer){
			//colision
			if (GameManager.Instance.goPlayer!=null){
				if ( transform.localPosition.x >  GameManager.Instance.goPlayer.transform.localPosition.x -  GameManager.Instance.goPlayer.transform.localScale.x/2 - 0.5f){
					if (transform.localPosition.x <  GameManager.Instance.goPlayer.transform.localPosition.x +  GameManager.Instance.goPlayer.transform.localScale.x/2 + 0.5f){
						// A hit needs x within the player's half width plus 0.5, and either the
						// rock still above the player's y minus 0.6 plus its half height, or the x
						// stored while it was high inside that range. That second test holds only
						// on the first frame below the line, since lastXAntiTeleport is then set
						// to infinity.
						if ( transform.localPosition.y > GameManager.Instance.goPlayer.transform.localPosition.y - 0.6f + transform.localScale.y/2 || (lastXAntiTeleport >  GameManager.Instance.goPlayer.transform.localPosition.x -  GameManager.Instance.goPlayer.transform.localScale.x/2 - 0.5f && lastXAntiTeleport < GameManager.Instance.goPlayer.transform.localPosition.x +  GameManager.Instance.goPlayer.transform.localScale.x/2 + 0.5f)){
							GameManager.Instance.goPlayer.GetComponent<Player>().rocherPlayer(transform.localPosition.x, type);
							Destroy(gameObject);
							
							if (attention!=null){
								attention.GetComponent<scriptAttention>().del();
							}
						}
					}
				}
			}
			lastXAntiTeleport = Mathf.Infinity;
		}else if (transform.localPosition.y < hautPlayer + 1){//de justesse
			if ( transform.localPosition.x >  GameManager.Instance.goPlayer.transform.localPosition.x -  GameManager.Instance.goPlayer.transform.localScale.x/2 - 0.5f){
						if (transform.localPosition.x <  GameManager.Instance.goPlayer.transform.localPosition.x +  GameManager.Instance.goPlayer.transform.localScale.x/2 + 0.5f){
							deJustesse = true;
						}
			}
		}else{
			lastXAntiTeleport = transform.localPosition.x;
		}
			
		
	}
	
	public void setRocher(int t){
		sprite = GetComponent<UISprite>();
		type = t;
		if (type == 0){
			sprite.spriteName = "rocher";
		}else{
			sprite.spriteName = "pic";
		}
		gameObject.transform.parent = GameManager.Instance.panelB.transform;
		float size = 1f;
		sprite.MakePixelPerfect();
		float ratio = sprite.transform.localScale.x/sprite.transform.localScale.y;
		transform.localScale = new Vector3 (size*ratio, size, transform.localScale.z);
		
		deJustesse = false;
		
		//PLUS DANS LA MAP
		float xPos = GameManager.Instance.goPlayer.transform.localPosition.x;
		// Clamps the spawn x to 70% of the world half-width: with limMonde 5, a player at 4.2
		// gives 3.5.
		if (xPos>GameManager.Instance.limMonde*0.7f){
			xPos = GameManager.Instance.limMonde*0.7f;
		}else if(xPos< -GameManager.Instance.limMonde*0.7f){
			xPos = -GameManager.Instance.limMonde*0.7f;
		}
		
		// The bottom edge starts at the top limit, and the rock falls at speed 1 once the 1.5 s
		// delay ends.
		transform.localPosition = new Vector3(xPos,GameManager.Instance.limMondeV+ transform.localScale.y/2,0);
		startTime = 1.5f;
		vel.y =-1f;
		
		attention = Instantiate( prefabAttention, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		attention.GetComponent<scriptAttention>().setAttention(xPos);
	}
}
