/*
 * Drives the player's paddle: a bar with two edge sprites whose level is the number of extra hits
 * it can take. setPlayer must run first, since it fetches the sprites, sizes the bar from shop
 * values and creates the edges that bordFollow keeps glued to the bar's ends after each move. Each
 * frame touch reads a screen touch (raycast onto layer 11) or the Left/Right axes and either snaps
 * the bar to the finger or sets movePlayer, which Update turns into a slide clamped to the world
 * and the finger. rocherPlayer handles hits: a rock costs one edge level and ends the game below
 * zero, an ice hit freezes the bar through setGlace, and the ice is scraped off by rubbing or
 * broken by some bounces in rebondBarre.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	public GameObject bord;
	public GameObject prefabParticule;
	public GameObject prefabBoom;
	UISprite sprite;
	UISprite bordLeftSprite;
	UISprite bordRightSprite;
	UISprite playerGlaceSprite;
	UISprite bordLeftGlaceSprite;
	UISprite bordRightGlaceSprite;

	/// <summary>
	/// -1 slides left, 1 slides right, 0 stands still; set by touch and consumed by Update.
	/// </summary>
	int movePlayer;
	/// <summary>
	/// Rest height; Update eases the bar back up to it after rebondBarre pushes it down.
	/// </summary>
	float initPosY = 0;

	/// <summary>
	/// Keyboard step per frame in world units, cut to a fifth while iced.
	/// </summary>
	float keyboardSpeed = 0.1f;
	/// <summary>
	/// World x of the last touch; the slide never passes it.
	/// </summary>
	float fingerX;

	/// <summary>
	/// Extra hits the edges can absorb; the edge sprite shown is "bordD_" plus bordLevel+1.
	/// </summary>
	int bordLevel;
	/// <summary>
	/// Ice remaining; 0 means not iced. setGlace sets 30 and scraping lowers it.
	/// </summary>
	float glaceInt;

	/// <summary>
	/// x of the last scrape that counted, so a still finger cannot keep scraping.
	/// </summary>
	float lastglaceIntX;

	// Use this for initialization
	void Start () {
	
	}

	public void setPlayer(float x, float y)
	{
		sprite = this.GetComponent<UISprite> ();
		
		this.gameObject.transform.parent = GameManager.Instance.panelD.transform;
		sprite.spriteName = "barreM";
		sprite.depth = 1;

		// Shop item 6 sets the starting edge level, default 0.
		bordLevel = PlayerPrefs.GetInt ("itemShop_6", 0);

		float ratio;
		float size = 0.4f;

		// The bar width grows with shop item 7: with limMonde = 3 and item level 2 it is 3*0.22 +
		// 3*0.05*2 = 0.96. The height uses the local size of 0.4, not this field.
		this.size = (GameManager.Instance.limMonde*0.22f + GameManager.Instance.limMonde*0.05f*PlayerPrefs.GetInt ("itemShop_7", 0));

		transform.localScale = new Vector3(this.size, size, transform.localScale.z);
		transform.localPosition =  new Vector3 (x, y, 0);
		initPosY = transform.localPosition.y;

		// Left edge: negative x scale mirrors the same prefab, and its width keeps the sprite's
		// native ratio at height 0.4.
		GameObject b = Instantiate (bord, new Vector3 (0,0,0), Quaternion.identity) as GameObject;
		bordLeftSprite = b.GetComponent<UISprite>();
		bordLeftSprite.transform.parent = GameManager.Instance.panelD.transform;
		bordLeftSprite.spriteName = "bordD_"+(bordLevel+1);
		bordLeftSprite.depth = 2;
		bordLeftSprite.MakePixelPerfect ();
		ratio = bordLeftSprite.transform.localScale.x / bordLeftSprite.transform.localScale.y;
		bordLeftSprite.transform.localScale = new Vector3(-1*size*ratio, size, bordLeftSprite.transform.localScale.z);

		b = Instantiate (bord, new Vector3 (0,0,0), Quaternion.identity) as GameObject;
		bordRightSprite = b.GetComponent<UISprite>();
		bordRightSprite.transform.parent = GameManager.Instance.panelD.transform;
		bordRightSprite.spriteName = "bordD_"+(bordLevel+1);
		bordRightSprite.depth = 2;
		bordRightSprite.MakePixelPerfect ();
		ratio = bordRightSprite.transform.localScale.x / bordRightSprite.transform.localScale.y;
		bordRightSprite.transform.localScale = new Vector3(size*ratio, size, bordRightSprite.transform.localScale.z);

		glaceInt = 0;

		blinkPlayer = 0;

		bordFollow();


	}
	/// <summary>
	/// Bar width set in setPlayer; the edges are placed from the transform's scale, not from this
	/// field.
	/// </summary>
	float size;
	// Update is called once per frame
	void Update () {
		if(GameManager.Instance.getStatus() == GameManager.Instance.GAME || GameManager.Instance.getStatus() == GameManager.Instance.WAITPLAYER)
		{
			// Input is read only while playing or waiting for the first move.
			touch();
		}

		// Blink timing runs in every state, so a blink started before a pause or game over still
		// finishes.
		if(tempsBlinkPlayer > 0)
		{
			tempsBlinkPlayer -= Time.deltaTime;
		}

		// Each step flips the bar and both edges between hidden and shown every 0.07 s; setBlink's
		// 10 steps give an even count, so a bar that was visible ends visible.
		if(blinkPlayer > 0 && tempsBlinkPlayer <= 0)
		{
			blinkPlayer -=1;

			if(sprite.alpha == 0)
			{
				sprite.alpha = 1;
				bordLeftSprite.alpha = 1;
				bordRightSprite.alpha = 1;
			}else
			{
				sprite.alpha = 0;
				bordLeftSprite.alpha = 0;
				bordRightSprite.alpha = 0;
			}
			tempsBlinkPlayer = 0.07f;
		}


		// Springs back up at 0.7 units per second after a bounce push; the 0.09 drop takes about
		// 0.13 s. It can overshoot initPosY by up to one frame's step.
		if(this.transform.localPosition.y < initPosY)
		{
			float y = transform.localPosition.y + 0.7f*Time.deltaTime;
			this.transform.localPosition = new Vector3(this.transform.localPosition.x, y, this.transform.localPosition.z);
			bordFollow();
		}

		if(GameManager.Instance.getStatus() != GameManager.Instance.GAME && GameManager.Instance.getStatus() != GameManager.Instance.WAITPLAYER)
		{
			return;
		}


		// After the finger is lifted this is reset to 0.12 s, so a touch must be held that long
		// before the bar starts sliding.
		petitTempsAvantMove -=Time.deltaTime;

		// Slide speed in units per second; ice cuts it from 20 to 2.
		float gliceX = 20f;
		if(glaceInt > 0)
		{
			gliceX = 2f;
		}

		// The first slide also starts the game if it was waiting for the player.
		if(movePlayer == -1 && petitTempsAvantMove <= 0)
		{
			if(GameManager.Instance.getStatus() == GameManager.Instance.WAITPLAYER)
			{
				GameManager.Instance.setStatus(GameManager.Instance.GAME);
			}

			float x = transform.localPosition.x + (-gliceX*Time.deltaTime);
			if(x < -GameManager.Instance.limMonde)
			{
				x = -GameManager.Instance.limMonde;
			}
			if(x > GameManager.Instance.limMonde)
			{
				x = GameManager.Instance.limMonde;
			}
			// Clamped so a left slide stops at the finger instead of passing it; the right branch
			// mirrors this.
			if(x < fingerX)
			{
				x = fingerX;
			}
			transform.localPosition = new Vector3 (x, transform.localPosition.y, transform.localPosition.z);
			bordFollow();
		}else if(movePlayer == 1 && petitTempsAvantMove <= 0)
		{
			if(GameManager.Instance.getStatus() == GameManager.Instance.WAITPLAYER)
			{
				GameManager.Instance.setStatus(GameManager.Instance.GAME);
			}
			float x = transform.localPosition.x + (gliceX*Time.deltaTime);
			if(x < -GameManager.Instance.limMonde)
			{
				x = -GameManager.Instance.limMonde;
			}
			if(x > GameManager.Instance.limMonde)
			{
				x = GameManager.Instance.limMonde;
			}
			if(x > fingerX)
			{
				x = fingerX;
			}
			transform.localPosition = new Vector3 (x , transform.localPosition.y, transform.localPosition.z);
			bordFollow();
		}
		

	}

	/// <summary>
	/// type 0 is a rock: one edge level is lost, with an explosion at x. Any other type freezes the
	/// bar. Both kinds shake the camera and vibrate.
	/// </summary>
	public void rocherPlayer(float x, int type)
	{
			if(type == 0)
			{
					bordLevel -= 1;
	
					GameObject b = Instantiate (prefabBoom, new Vector3(x, transform.localPosition.y, -45), Quaternion.identity) as GameObject;
					b.GetComponent<Paf>().setPaf(x, transform.localPosition.y);
	
					
					
					// Starting from level 0, one rock brings the level to -1, which hides the bar
					// and its edges and ends the game.
					if(bordLevel < 0)
					{
						this.gameObject.active = false;
						bordLeftSprite.gameObject.active = false;
						bordRightSprite.gameObject.active = false;
						GameManager.Instance.leGameOver();
					}else
					{
						bordLeftSprite.spriteName = "bordD_"+(bordLevel+1);
						bordRightSprite.spriteName = "bordD_"+(bordLevel+1);
					}
					SoundManager.Instance.playSound(SoundType.Boom);
					
					
			}else
			{
					setGlace();
					SoundManager.Instance.playSound(SoundType.Glace);
			}
		RumbleCam.Instance.setRumble (0.1f, 0.1f, 4);
		SoundManager.Instance.vibrate ();
	}

	/// <summary>
	/// The ice overlays are created only when the bar is not yet iced, so repeated hits do not
	/// stack sprites; every call still releases 10 flakes and refills the ice to 30.
	/// </summary>
	void setGlace()
	{
		if(glaceInt == 0)
		{
			
			float ratio;
			float size = 0.4f;

			GameObject b = Instantiate (bord, new Vector3 (0,0,0), Quaternion.identity) as GameObject;
			bordLeftGlaceSprite = b.GetComponent<UISprite>();
			bordLeftGlaceSprite.transform.parent = GameManager.Instance.panelD.transform;
			bordLeftGlaceSprite.spriteName = "bordD_glace";
			bordLeftGlaceSprite.depth = 4;
			bordLeftGlaceSprite.MakePixelPerfect ();
			ratio = bordLeftGlaceSprite.transform.localScale.x / bordLeftGlaceSprite.transform.localScale.y;
			bordLeftGlaceSprite.transform.localScale = new Vector3(-1*size*ratio, size, bordLeftGlaceSprite.transform.localScale.z);
			
			b = Instantiate (bord, new Vector3 (0,0,0), Quaternion.identity) as GameObject;
			playerGlaceSprite = b.GetComponent<UISprite>();
			playerGlaceSprite.transform.parent = GameManager.Instance.panelD.transform;
			playerGlaceSprite.spriteName = "barreM_glace";
			playerGlaceSprite.depth = 4;
			// The bar overlay copies the bar's current scale instead of using a pixel-perfect
			// size.
			playerGlaceSprite.transform.localScale = this.transform.localScale;
			
			b = Instantiate (bord, new Vector3 (0,0,0), Quaternion.identity) as GameObject;
			bordRightGlaceSprite = b.GetComponent<UISprite>();
			bordRightGlaceSprite.transform.parent = GameManager.Instance.panelD.transform;
			bordRightGlaceSprite.spriteName = "bordD_glace";
			bordRightGlaceSprite.depth = 4;
			bordRightGlaceSprite.MakePixelPerfect ();
			ratio = bordRightGlaceSprite.transform.localScale.x / bordRightGlaceSprite.transform.localScale.y;
			bordRightGlaceSprite.transform.localScale = new Vector3(size*ratio, size, bordRightGlaceSprite.transform.localScale.z);
			
			bordFollow();
		}

		for(int i = 0; i <10; i ++)
		{
			GameObject p = Instantiate(prefabParticule, new Vector3(0,0,0), Quaternion.identity) as GameObject;
			p.GetComponent<Particule>().setParticule(transform.localPosition.x, transform.localPosition.y, p.GetComponent<Particule>().FLOCON, 0.45f, 0f, GameManager.Instance.panelB.transform);
			

		}

		glaceInt = 30f;
	}

	/// <summary>
	/// Destroys the three overlays. The fields keep their references, and bordFollow tests them
	/// against null before using them.
	/// </summary>
	void deleteGlace()
	{
		if(bordLeftGlaceSprite.gameObject != null)
		{
			Destroy(bordLeftGlaceSprite.gameObject);
		}
		if(bordRightGlaceSprite.gameObject != null)
		{
			Destroy(bordRightGlaceSprite.gameObject);
		}
		if(playerGlaceSprite.gameObject != null)
		{
			Destroy(playerGlaceSprite.gameObject);
		}
	}

	int blinkPlayer;
	float tempsBlinkPlayer;
	/// <summary>
	/// Starts 10 alpha flips run by Update.
	/// </summary>
	public void setBlink()
	{
		blinkPlayer = 10;
	}


	void touch()
	{

		bool isTouch = false;
		Vector2 target = Vector2.zero;
		// A touch wins over the keyboard; only the first touch point is used.
		isTouch = Input.touchCount > 0;
		
		if (isTouch) {
			target = Input.GetTouch (0).position;
		}
		bool isKeyboard = false;
		if (!isTouch) {
			// The axis must be fully pressed, and each frame moves the target by one fixed step
			// rather than by time.
			if(Input.GetAxis("Left") >= 1)
			{
				if(glaceInt > 0)
				{
					target	= new Vector2(this.transform.localPosition.x - keyboardSpeed/5, this.transform.localPosition.y);
				}else
				{
					target	= new Vector2(this.transform.localPosition.x - keyboardSpeed, this.transform.localPosition.y);
				}
				isKeyboard = true;	
				
			}else if(Input.GetAxis("Right") >= 1)
			{
				if(glaceInt > 0)
				{
					target	= new Vector2(this.transform.localPosition.x + keyboardSpeed/5, this.transform.localPosition.y);
				}else
				{
					target	= new Vector2(this.transform.localPosition.x + keyboardSpeed, this.transform.localPosition.y);
				}
				isKeyboard = true;	
				
			}		
		}

		// canTouchAfterResume must also allow it, so a touch just after resuming is ignored.
		if (isTouch && GameManager.Instance.canTouchAfterResume()) 
		{

			Ray ray = Camera.main.ScreenPointToRay(target);
			RaycastHit hit;
			
			// Casts only against layer 11, so the touch point comes from that layer's colliders.
			if(Physics.Raycast(ray, out hit, Mathf.Infinity, 1<<11))
			{
					// Only touches in the lower half move the bar.
					if(hit.point.y <= GameManager.Instance.limMondeV/2f)
					{
							bool snapped = false;
							// A finger within 1 unit of the bar's center snaps the bar straight to
							// it, unless the bar is iced; during the wait state this is the only
							// way to start the game by touch and it also removes the tutorial
							// arrow.
							if(hit.point.x > this.transform.localPosition.x - 1)
							{
								if(hit.point.x < this.transform.localPosition.x + 1 && glaceInt == 0)
								{
									Vector3 pos = new Vector3 (hit.point.x, this.transform.localPosition.y, this.transform.localPosition.z);
									if(pos.x < -GameManager.Instance.limMonde)
									{
										pos.x = -GameManager.Instance.limMonde;
									}
									if(pos.x > GameManager.Instance.limMonde)
									{
										pos.x = GameManager.Instance.limMonde;
									}
									this.transform.localPosition = pos;
									movePlayer = 0;
									if(GameManager.Instance.getStatus() == GameManager.Instance.WAITPLAYER)
									{
										GameManager.Instance.setStatus(GameManager.Instance.GAME);
										GameManager.Instance.destroyFlecheTuto();
									}
									snapped = true;
									
								}
							}
							// A finger farther away sets the slide direction for Update, but not
							// during the wait state.
							if(!snapped)
							{
								if(hit.point.x < this.transform.localPosition.x  && GameManager.Instance.getStatus() != GameManager.Instance.WAITPLAYER)
								{
									movePlayer = -1;
								}else if(GameManager.Instance.getStatus() != GameManager.Instance.WAITPLAYER)
								{
										movePlayer = 1;
								}
							}
							fingerX = hit.point.x;
							bordFollow();
					}
					
					// Scraping ice: the touch must be in the lower third, within the bar's width
					// plus 0.5 on each side, and at least 0.1 away from the last counted x. Each
					// counted frame removes 60*deltaTime, so at 60 frames per second 30 rubs melt
					// the full 30.
					if(glaceInt > 0)
					{
						if(hit.point.y <= -GameManager.Instance.limMondeV/3f)
						{
							if(Mathf.Abs(lastglaceIntX-hit.point.x) > 0.1)
							{
								if(hit.point.x > this.transform.localPosition.x - this.transform.localScale.x/2-0.5f)
								{
									if(hit.point.x < this.transform.localPosition.x + this.transform.localScale.x/2+0.5f)
									{
										glaceInt -= 60f*Time.deltaTime;
										GameObject p = Instantiate(prefabParticule, new Vector3(0,0,0), Quaternion.identity) as GameObject;
										p.GetComponent<Particule>().setParticule(hit.point.x, transform.localPosition.y, p.GetComponent<Particule>().FLOCON, 0.45f, 0f, GameManager.Instance.panelB.transform);
										lastglaceIntX = hit.point.x;
										
										if(glaceInt <= 0)
										{
											glaceInt = 0;
											deleteGlace();
										}
									}
								}
							}
						}
					}
					
				
				
			}
			// upTapPhoto is called from the second touched frame in a row on; a single-frame tap
			// never reaches it.
			if(cptAvantUpTapPhoto >= 1)
			{
				GameManager.Instance.upTapPhoto();
			}else
			{
				cptAvantUpTapPhoto ++;
			}
		}else if(isKeyboard && GameManager.Instance.canTouchAfterResume())
		{
			// The keyboard moves the bar directly to its step target and stops any slide.
			Vector3 pos = new Vector3 (target.x, this.transform.localPosition.y, this.transform.localPosition.z);
			if(pos.x < -GameManager.Instance.limMonde)
			{
				pos.x = -GameManager.Instance.limMonde;
			}
			if(pos.x > GameManager.Instance.limMonde)
			{
				pos.x = GameManager.Instance.limMonde;
			}
			this.transform.localPosition = pos;
			movePlayer = 0;
			if(GameManager.Instance.getStatus() == GameManager.Instance.WAITPLAYER)
			{
				GameManager.Instance.setStatus(GameManager.Instance.GAME);
				GameManager.Instance.destroyFlecheTuto();
			}
			
			bordFollow();

		}
		else
		{
			// With no input the slide stops, the tap counter resets and the hold delay restarts.
			cptAvantUpTapPhoto = 0;
			movePlayer = 0;
			petitTempsAvantMove = 0.12f;
		}
	}
	float petitTempsAvantMove;
	int cptAvantUpTapPhoto;


	/// <summary>
	/// Bounce feedback: the bar drops 0.09 and Update eases it back up. While iced, typeAni 2 or 3
	/// shatters the ice at once with 10 flakes.
	/// </summary>
	public void rebondBarre(int typeAni)
	{
	
		this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y - 0.09f, this.transform.localPosition.z);
		bordFollow();
	

		GameManager.Instance.addRebond();
		SoundManager.Instance.playSound(SoundType.Bounce);
		if(glaceInt > 0)
		{
			if(typeAni == 2 || typeAni == 3)
			{
				for(int i = 0; i <10; i ++)
				{
					GameObject p = Instantiate(prefabParticule, new Vector3(0,0,0), Quaternion.identity) as GameObject;
					p.GetComponent<Particule>().setParticule(transform.localPosition.x, transform.localPosition.y, p.GetComponent<Particule>().FLOCON, 0.45f, 0f, GameManager.Instance.panelB.transform);
					
					
				}
				glaceInt = 0;
				deleteGlace();
			}
		}
	}

	/// <summary>
	/// Edges are reactivated here, so any move brings them back. Each edge sits past the bar's end
	/// by 40% of its own width, and the ice overlays follow the same positions.
	/// </summary>
	public void bordFollow()
	{
		if(bordLeftSprite.gameObject.active == false)
		{
			bordLeftSprite.gameObject.active = true;
		}
		if(bordRightSprite.gameObject.active == false)
		{
			bordRightSprite.gameObject.active = true;
		}

		bordLeftSprite.transform.localPosition = new Vector3 (transform.localPosition.x - transform.localScale.x/2f - Mathf.Abs(bordLeftSprite.transform.localScale.x*0.4f), this.transform.localPosition.y, 0);
		bordRightSprite.transform.localPosition = new Vector3 (transform.localPosition.x + transform.localScale.x/2f + Mathf.Abs(bordRightSprite.transform.localScale.x*0.4f), this.transform.localPosition.y, 0);
		
		if(bordLeftGlaceSprite != null)
		{
			bordLeftGlaceSprite.transform.localPosition = new Vector3 (transform.localPosition.x - transform.localScale.x/2f - Mathf.Abs(bordLeftSprite.transform.localScale.x*0.4f), this.transform.localPosition.y, 0);
		}
		if(bordRightGlaceSprite != null)
		{
			bordRightGlaceSprite.transform.localPosition = new Vector3 (transform.localPosition.x + transform.localScale.x/2f + Mathf.Abs(bordRightSprite.transform.localScale.x*0.4f), this.transform.localPosition.y, 0);
		}
		
		if(playerGlaceSprite != null)
		{
			playerGlaceSprite.transform.localPosition = new Vector3 (transform.localPosition.x, this.transform.localPosition.y, 0);
		}
	}

}
