/*
 * Drives one animal in the play field: setAnimal picks its look and physics by type, then each
 * frame Update advances the sprite animation and, only in GameManager's GAME or WIN states, ticks
 * the power-up timers, moves the animal, tests collisions and reads taps. The integer status
 * selects behaviour: -1 and 0 drift with the level scroll, 0 turns into 1 when touched by a
 * status-1 animal, 1 and 2 fall under gravity but only non-2 statuses bounce off the player, and 3
 * rests on the end-of-level barre. Other classes steer it through setStatus, rebound and the
 * power-up setters.
 */
using UnityEngine;

public class Animal : MonoBehaviour
{
	/// <summary>
	/// 1-based frame number appended to the sprite name; wrapped back to 1 past the current strip's
	/// last frame.
	/// </summary>
	private int animAnimal = 1;
	public UIAtlas atlasLion;
	public UIAtlas atlasPanda;
	public UIAtlas atlasPanther;
	public UIAtlas atlasElephant;
	public UIAtlas atlasGirafe;
	public UIAtlas atlasPingouin;
	public GameObject prefabDotEffet;
	public GameObject prefabEffetMagnet;
	public GameObject mEffetMagnet;
	public GameObject prefabEffetShield;
	public GameObject mEffetShield;
	public GameObject prefabEffetConfusion;
	public GameObject mEffetConfusion;
	public  GameObject prefabEffetHurlement;
	
	private UISprite sprite;
	/// <summary>
	/// Values used are -1, 0, 1, 2 and 3; it stays 0 until setStatus is called.
	/// </summary>
	private int status;
	
	public Vector2 vel;
	private int typeAnimal; // 1: Lion, 2: Panda, 3: Elephant, 4: Panthere, 5: Girafe, 6: Pingouin
	private float timeAimant;
	private float timeAnim;
	private int animLimIdle;
	private int animLimJump;
	
	private float scale;
	private float rebond;
	private float gravity;
	/// <summary>
	/// Extra reach added to another animal's half width when that animal tests overlap against this
	/// one.
	/// </summary>
	private float zonePiece;
	/// <summary>
	/// Horizontal speed given on a player bounce at full offset; scaled down for landings nearer
	/// the centre.
	/// </summary>
	private float deplacement;
	/// <summary>
	/// Sign of the horizontal drift while timeConfusion is positive; flipped at random intervals in
	/// Update.
	/// </summary>
	public int confusion = -1;
	/// <summary>
	/// Set on every player bounce and cleared by the giraffe's tap boost, allowing one boost per
	/// bounce.
	/// </summary>
	private bool doubleJumpGirafe;
	
	private string baseName;
	public float timeMoveConfusion;
	public float timeConfusion;
	
	/// <summary>
	/// Latched once the animal rises above the barre in the end-of-level phase; a landing only
	/// counts after that.
	/// </summary>
	private bool isUpBarre;
	private float timeShield;
	/// <summary>
	/// x on the last frame the animal was above the player's bounce line, and Infinity once it is
	/// below, so the bounce test can accept a fall that crossed the line within one frame.
	/// </summary>
	private float lastXAntiTeleport;
	private float timeAnimHurlement;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (sprite == null)
			return;		
		updateAnim ();		
		// Animation keeps running in every game state, but timers and physics advance only in
		// GAME and WIN.
		if (GameManager.Instance.getStatus () != GameManager.Instance.GAME && GameManager.Instance.getStatus () != GameManager.Instance.WIN)
			return;
		
		// Timers count down by frame time; the is... accessors treat any value at or below zero as
		// off.
		if (timeAimant > 0)
			timeAimant -= Time.deltaTime;
	
		if (timeShield > 0)
			timeShield -= Time.deltaTime;

		if (timeAnimHurlement > 0)
			timeAnimHurlement -= Time.deltaTime;
		
		updateMove ();		
		// In the fusee phase updateMove skips status-1 animals, so this lifts them at 2 units per
		// second toward y = 1 with a fresh upward speed of 2 to 4 and no sideways speed.
		if (GameManager.Instance.isFusee () && status == 1) {
			if (transform.localPosition.y < 1) {
				float yy = transform.localPosition.y + 2 * Time.deltaTime;
				transform.localPosition = new Vector3 (transform.localPosition.x, yy, transform.localPosition.z);
				vel.y = 2 + UnityEngine.Random.value * 2;
				vel.x = 0;
			}
		}		
		updateCol ();
		// An airborne animal above the player's top is reparented under panelC with z reset to 0.
		if (status == 1 || status == 2) {
			if (transform.localPosition.y > GameManager.Instance.goPlayer.transform.localPosition.y - 0.05f + transform.localScale.y / 2) {
				gameObject.transform.parent = GameManager.Instance.panelC.transform;
				transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, 0);
			}
		}
		
		//CONFUSION
		if (timeConfusion > 0) {
			timeConfusion -= Time.deltaTime;
			timeMoveConfusion -= Time.deltaTime;
			// Drift direction flips every 0.7 to 1.7 seconds, so a confused animal wanders both
			// ways.
			if (timeMoveConfusion < 0) {
				confusion = -confusion;
				timeMoveConfusion = 0.7f + UnityEngine.Random.value * 1.0f;
			}
			// The purple tint from setConfusion is cleared on the frame the timer crosses zero.
			if (timeConfusion < 0) {
				sprite.color = new Color (1, 1, 1, 1);
			}
		}
		
		// End-of-level landing: bounce strength becomes 5 for every type; once the animal has been
		// above half its height (plus the type offset) and is falling back below it, it switches
		// to status 3, spawns a dot effect showing its current frame, reports to GameManager and
		// is snapped to that height.
		if (GameManager.Instance.isFinBarreLevel () && status == 1) {
			rebond = 5.0f;
			if (isUpBarre == false) {
				if (transform.localPosition.y - getOffsetAnimal() > transform.localScale.y / 2) {
					isUpBarre = true;
				}
			}
			if (isUpBarre == true) {
				if (transform.localPosition.y - getOffsetAnimal() < transform.localScale.y / 2 && vel.y < 0) {
					status = 3;
					GameObject go = Instantiate (prefabDotEffet, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
					go.GetComponent<DotEffectText> ().setDot (-1, transform.localPosition.x, transform.localPosition.y, 0.6f, sprite.spriteName, GameManager.Instance.panelB.transform);
					GameManager.Instance.setAnimauxSurPlatforme ();
					transform.localPosition = new Vector3 (transform.localPosition.x, transform.localScale.y / 2 + getOffsetAnimal(), transform.localPosition.z);
				}				
			}
		}

		touchAnimal ();
	}
	
	/// <summary>
	/// Chooses an animation strip from status and vertical speed, then advances its frame on a
	/// fixed clock.
	/// </summary>
	public void updateAnim ()
	{
		string nameAnim = baseName + "_";
		int lastAnim = 0;
		// Status -1 shows one static frame and leaves the frame clock untouched.
		if (status == -1) { 
			sprite.spriteName = baseName + "_Prison";
		} else {
			if (GameManager.Instance.getStatus () == GameManager.Instance.WAITPLAYER || (status != 1 && status != 2) || timeAnimHurlement > 0) { 
				nameAnim += "Idle_";
				lastAnim = animLimIdle;
				
			} else {
				if (vel.y < 0) {
					nameAnim += "Fall_"; 
					lastAnim = animLimJump;
				} else if (vel.y == 3) {
					nameAnim += "Jump_"; 
					lastAnim = animLimIdle;
				} else {
					nameAnim += "Jump_"; 
					lastAnim = animLimJump;
				}				
			}
			
			timeAnim += Time.deltaTime;
			float speedAnim = 0.12f;
			// Falling penguins animate faster, 0.08 s per frame instead of 0.12.
			if (typeAnimal == 6 && vel.y < 0)
				speedAnim = 0.08f;
			// Leftover time carries over, so a long frame skips frames: timeAnim 0.30 at 0.12
			// advances two frames and keeps 0.06.
			while (timeAnim >= speedAnim) {
				timeAnim -= speedAnim;
				animAnimal ++;
			}
			if (animAnimal > lastAnim)
				animAnimal = 1;
			
			nameAnim += animAnimal;
			sprite.spriteName = nameAnim;
		}
	}
	
	/// <summary>
	/// Integrates with constant acceleration: y gains -g·dt²/2 + vy·dt, then vy loses g·dt. With g
	/// 6.5, vy 3 and dt 0.02, y rises about 0.0587 and vy becomes 2.87.
	/// </summary>
	protected void updateMove ()
	{
		// Empty on purpose: Update moves status-1 animals during the fusee.
		if (GameManager.Instance.isFusee () && status == 1) {
		} else if (status == 1 || status == 2) {
			if (GameManager.Instance.getStatus () == GameManager.Instance.WIN || GameManager.Instance.getStatus () == GameManager.Instance.GAME) {
				Vector3 pos = transform.localPosition;
				float gravityDiff = gravity;
				// Falling penguins feel 60% gravity and descend more slowly.
				if (typeAnimal == 6 && vel.y < 0)
					gravityDiff *= 0.6f;
				pos.y += -gravityDiff * Time.deltaTime * Time.deltaTime / 2 + vel.y * Time.deltaTime;
				vel.y += -gravityDiff * Time.deltaTime;
				// Sideways motion: a storm adds acceleration 2 scaled by getTempeteSens, confusion
				// adds 1.7 against the sign of confusion, otherwise speed stays constant.
				if (GameManager.Instance.isTempete()) {
					pos.x += 2f * GameManager.Instance.getTempeteSens () * Time.deltaTime * Time.deltaTime / 2 + vel.x * Time.deltaTime;
					vel.x += 2f * GameManager.Instance.getTempeteSens () * Time.deltaTime;
				} else if (timeConfusion > 0) {
					if (confusion == 1) {
						pos.x += -1.7f * Time.deltaTime * Time.deltaTime / 2 + vel.x * Time.deltaTime;
						vel.x += -1.7f * Time.deltaTime; 
					} else if (confusion == -1) {
						pos.x += 1.7f * Time.deltaTime * Time.deltaTime / 2 + vel.x * Time.deltaTime;
						vel.x += 1.7f * Time.deltaTime;
					}
				} else {
					pos.x += vel.x * Time.deltaTime;
				}
				transform.localPosition = pos;
			}
		} else if (status == 0 || status == -1) {
			// Status 0 and -1 animals only shift vertically by getDefilSpeed per second, and only
			// in GAME, not WIN.
			if (GameManager.Instance.getStatus () == GameManager.Instance.GAME) { 
				float yy = transform.localPosition.y + GameManager.Instance.getDefilSpeed () * Time.deltaTime;
				transform.localPosition = new Vector3 (transform.localPosition.x, yy, transform.localPosition.z);
			}
		}
	}
	
	protected void updateCol ()
	{
		// Falling more than half its height past the bottom edge hands the animal to killAnimal.
		if (transform.localPosition.y < -GameManager.Instance.limMondeV - transform.localScale.y / 2) {
			GameManager.Instance.killAnimal (this, true);			
		}
		
		// A status-0 animal joins the first status-1 animal whose square zone contains its centre,
		// then the search stops; with width 0.75 and that animal's zonePiece 0.4 the zone reaches
		// 0.775 each way.
		if (status == 0 && !GameManager.Instance.isFinBarreLevel ()) {
			foreach (Animal aa in GameManager.Instance.goAnimals) {
				if (aa != null) {
					if (aa.getStatus () == 1) {
						if (GameManager.Instance.isFusee () == false) {
							float colX = transform.localScale.x / 2 + aa.getZonePiece ();
							if (transform.localPosition.x > aa.transform.localPosition.x - colX) {
								if (transform.localPosition.x < aa.transform.localPosition.x + colX) {
									if (transform.localPosition.y > aa.transform.localPosition.y - colX) {
										if (transform.localPosition.y < aa.transform.localPosition.y + colX) {
											setStatus (1);
											GameManager.Instance.setAJouerAvecDesAnimaux ();
											SoundManager.Instance.playSound (SoundType.JumpAnimal);
											break;
										}// in y
									}// up y
								}// in x
							}// up x
						}// not fusee
					}
				}// not null
			}
		} else if (status == 3 && GameManager.Instance.isFinBarreLevel ()) {
			// On the barre, overlapping status-3 animals push away from each other's centres at 1
			// unit per second; equal x moves neither.
			foreach (Animal aa in GameManager.Instance.goAnimals) {
				if (aa != null) {
					if (aa.getStatus () == 3 && aa != this) {
						float colX = transform.localScale.x / 2 + aa.getZonePiece ();
						if (transform.localPosition.x > aa.transform.localPosition.x - colX) {
							if (transform.localPosition.x < aa.transform.localPosition.x + colX) {
								//rajoute un écart entre les zonepiece du to et autre
								if (transform.localPosition.x > aa.transform.localPosition.x) {
									float xx = transform.localPosition.x + 1f * Time.deltaTime;
									transform.localPosition = new Vector3 (xx, transform.localPosition.y, transform.localPosition.z);
								} else if (transform.localPosition.x < aa.transform.localPosition.x) {
									float xx = transform.localPosition.x - 1f * Time.deltaTime;
									transform.localPosition = new Vector3 (xx, transform.localPosition.y, transform.localPosition.z);					
								}
							}// in x
						}// up x
					}
				}// not null
			}
		} else if (GameManager.Instance.getStatus () == GameManager.Instance.GAME && status != 2 && status != -1) {
			//Col Joueur
			if (GameManager.Instance.goPlayer.active == false)
				return;
			// yCheck is the resting height on the player: player y minus 0.05, plus half this
			// height and the type offset.
			float yCheck = GameManager.Instance.goPlayer.transform.localPosition.y - 0.05f + transform.localScale.y / 2 + getOffsetAnimal();
			if (transform.localPosition.y < yCheck) {
				if (GameManager.Instance.goPlayer != null)
				if (vel.y < 0) {
					// The horizontal window is the player's width plus 0.5 on each side.
					if (transform.localPosition.x > GameManager.Instance.goPlayer.transform.localPosition.x - GameManager.Instance.goPlayer.transform.localScale.x / 2 - 0.5f) {
						if (transform.localPosition.x < GameManager.Instance.goPlayer.transform.localPosition.x + GameManager.Instance.goPlayer.transform.localScale.x / 2 + 0.5f) {
							// Accepts an animal no deeper than 0.6 below player y plus half its
							// height, or one that was above the line inside the window on the
							// previous frame.
							if (transform.localPosition.y > GameManager.Instance.goPlayer.transform.localPosition.y - 0.6f + transform.localScale.y / 2 || (lastXAntiTeleport > GameManager.Instance.goPlayer.transform.localPosition.x - GameManager.Instance.goPlayer.transform.localScale.x / 2 - 0.5f && lastXAntiTeleport < GameManager.Instance.goPlayer.transform.localPosition.x + GameManager.Instance.goPlayer.transform.localScale.x / 2 + 0.5f)) {
								// Landing offset sets the bounce direction: dx / 0.8 clamped to
								// [-1, 1]; landing 0.4 right with deplacement 2.25 gives vel.x
								// 1.125.
								float dep = (transform.localPosition.x - GameManager.Instance.goPlayer.transform.localPosition.x) / 0.8f;
								if (dep > 1)
									dep = 1;
								if (dep < -1)
									dep = -1;
								vel.y = rebond;
								vel.x = dep * deplacement;
								doubleJumpGirafe = true;
								transform.localPosition = new Vector3 (transform.localPosition.x, yCheck, transform.localPosition.z);
								GameManager.Instance.goPlayer.GetComponent<Player> ().rebondBarre (typeAnimal);
								
							}
						}// in x
					}// up x
				}
				lastXAntiTeleport = Mathf.Infinity;
			} else {
				lastXAntiTeleport = transform.localPosition.x;
			}
			
			//Limite
			if (transform.localPosition.x < -GameManager.Instance.limMonde + Mathf.Abs (transform.localScale.x) / 2) {
				if (vel.x < 0) {
					vel.x = -vel.x + 0.4f;
				}
			} else if (transform.localPosition.x > GameManager.Instance.limMonde - Mathf.Abs (transform.localScale.x) / 2) {
				if (vel.x > 0) {
					vel.x = -vel.x - 0.4f;
				}
			}
		}
	}
	
	/// <summary>
	/// Reads only the first touch, raycasts with layer mask 2048, and tests the hit point against a
	/// box 1.2 times the animal's scale.
	/// </summary>
	private void touchAnimal ()
	{
		bool hasTouch = false;
		Vector2 pos2d = Vector2.zero;
		hasTouch = (Input.touchCount > 0);		
		if (hasTouch) {
			pos2d = Input.GetTouch (0).position;
		}
		if (hasTouch) {
			Ray myRay = Camera.main.ScreenPointToRay (pos2d);
			RaycastHit myRayHit;
			if (Physics.Raycast (myRay, out myRayHit, Mathf.Infinity, 2048)) {
				if (myRayHit.point.x < transform.localPosition.x + transform.localScale.x * 0.6f) {
					if (myRayHit.point.x > transform.localPosition.x - transform.localScale.x * 0.6f) {
						if (myRayHit.point.y < transform.localPosition.y + transform.localScale.y * 0.6f) {
							if (myRayHit.point.y > transform.localPosition.y - transform.localScale.y * 0.6f && GameManager.Instance.canTapPhoto()) {
								// Taps below -0.2 times limMondeV are ignored.
								if (myRayHit.point.y > -GameManager.Instance.limMondeV * 0.2f) {
					            	// A giraffe with a boost left restarts at 3.5 if falling or
					            	// gains 2.5 if rising; a status-1 lion roars instead.
					            	if (typeAnimal == 5) {
										if (doubleJumpGirafe == true) {
											if (vel.y < 0)
												vel.y = 3.5f;
											else
												vel.y += 2.5f;
											doubleJumpGirafe = false;
											SoundManager.Instance.playSound (SoundType.JumpAnimal);
										}
									} else if (typeAnimal == 1 && status == 1) {
										setHurlement ();
									}				
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Status is read here for parenting, the grey tint and the status-2 shrink, so setStatus must
	/// come first for those to apply.
	/// </summary>
	public void setAnimal (int t, float x, float y, float velX = 0)
	{
		typeAnimal = t;
		sprite = GetComponent<UISprite> ();
		gameObject.transform.parent = GameManager.Instance.panelE.transform;
		if (status == 1) {
			gameObject.transform.parent = GameManager.Instance.panelC.transform;
		} else {
			gameObject.transform.parent = GameManager.Instance.panelDb.transform;
		}
		if (status == 2) {
			SoundManager.Instance.playSound (SoundType.JumpAnimal);
			sprite.color = new Color (0.78431374f, 0.78431374f, 0.78431374f, 1.0f);
		}
		if (typeAnimal == 1) {
			sprite.atlas = atlasLion;
			sprite.spriteName = "Lion_Idle_1";
			baseName = "Lion";
			rebond = 5.0f;			
			scale = 0.75f;
			gravity = 6.5f;			
			zonePiece = 0.35f;
			deplacement = 2.25f;
			animLimIdle = 4;
			animLimJump = 4;
		} 
		if (typeAnimal == 2) {
			sprite.atlas = atlasPanda;
			sprite.spriteName = "Panda_Idle_1";
			baseName = "Panda";
			rebond = 4.5f;

			scale = 1.1f;
			gravity = 6.5f;
			zonePiece = 0.7f;
			deplacement = 2.25f;
			animLimIdle = 3;
			animLimJump = 3;	
		} 
		if (typeAnimal == 3) {
			sprite.atlas = atlasElephant;
			sprite.spriteName = "Elephant_Idle_1";
			baseName = "Elephant";
			rebond = 4.2f;		
			scale = 1.3f;
			gravity = 6.5f;
			zonePiece = 0.7f;
			deplacement = 2.25f;
			
			animLimIdle = 3;
			animLimJump = 3;	
		} 
		if (typeAnimal == 4) {
			sprite.atlas = atlasPanther;
			sprite.spriteName = "Panther_Idle_1";
			baseName = "Panther";
			rebond = 5.0f;
			
			scale = 1.4f;
			gravity = 6.5f;
			
			zonePiece = 0.4f;
			deplacement = 3f;
			animLimIdle = 4;
			animLimJump = 4;	
			// The panther starts 0.2 lower, matching getOffsetAnimal.
			y -= 0.2f;
		} 
		if (typeAnimal == 5) {
			sprite.atlas = atlasGirafe;
			sprite.spriteName = "Girafe_Idle_1";
			baseName = "Girafe";
			rebond = 5f;
			
			scale = 0.8f;
			gravity = 6.5f;
			
			zonePiece = 0.4f;
			deplacement = 2.25f;
			animLimIdle = 4;
			animLimJump = 4;	
		} 
		if (typeAnimal == 6) {
			sprite.atlas = atlasPingouin;
			sprite.spriteName = "Pingouin_Idle_1";
			baseName = "Pingouin";
			rebond = 5f;
			
			scale = 0.8f;
			gravity = 6.5f;
			
			zonePiece = 0.4f;
			deplacement = 2.25f;
			animLimIdle = 4;
			animLimJump = 4;	
		} 
		// Every animal starts at upward speed 3; a velX of 0 is replaced by a random value between
		// -0.05 and 0.05.
		vel.y = 3;
		if (velX == 0)
			velX = -0.05f + UnityEngine.Random.value * 0.1f;
		vel.x = velX;
		if (status == 2) {
			scale *= 0.85f;
			zonePiece *= 0.75f;
		}
		// Width becomes scale and height keeps the pixel-perfect aspect: a 100x150 sprite at scale
		// 0.8 becomes 0.8 by 1.2.
		sprite.MakePixelPerfect ();
		float ratioX = sprite.transform.localScale.y / sprite.transform.localScale.x;
		transform.localScale = new Vector3 (scale, scale*ratioX, transform.localScale.z);
		// The given y is the bottom edge, so the centre is raised by half the final height.
		y += transform.localScale.y / 2;
		transform.localPosition = new Vector3 (x, y, 0);
	}
	
	public int getStatus ()
	{
		return status;
	}
	
	/// <summary>
	/// Only the panther has an offset, -0.2, used wherever heights are compared with the player or
	/// barre.
	/// </summary>
	public float getOffsetAnimal ()
	{
		if (typeAnimal == 4)
			return -0.2f;
		return 0;
	}
	
	public bool isAimant ()
	{
		if (timeAimant > 0)
			return true;
		return false;
	}
	
	/// <summary>
	/// Restarts the 6-second timer and creates the magnet effect only when none is referenced.
	/// </summary>
	public void setAimant ()
	{
		timeAimant = 6;
		if (mEffetMagnet == null) {
			mEffetMagnet = Instantiate (prefabEffetMagnet, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
			mEffetMagnet.GetComponent<EffetMagnet> ().setMagnet (this);
		}
	}

	public bool isShield ()
	{
		if (timeShield > 0)
			return true;
		return false;
	}
	
	/// <summary>
	/// Restarts the 16-second timer and creates the shield effect only when none is referenced.
	/// </summary>
	public void setShield ()
	{
		timeShield = 16;
		if (mEffetShield == null) {
			mEffetShield = Instantiate (prefabEffetShield, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
			mEffetShield.GetComponent<EffetShield> ().setShield (this);
		}
	}

	/// <summary>
	/// Gated by canHurlement: plays the roar, spawns eight effects with arguments 0, 45 through
	/// 315, records the roar position in GameManager, then calls setCanHurlement.
	/// </summary>
	private void setHurlement ()
	{
		if (GameManager.Instance.canHurlement()) {
			timeAnimHurlement = 0.7f;
			SoundManager.Instance.playSound(SoundType.Lion);
			for (int i=0; i<8; i++) {
				GameObject go = Instantiate (prefabEffetHurlement, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
				go.GetComponent<EffetHurlement> ().setHurlement (this, 45*i);				
				GameManager.Instance.hurlePx = transform.localPosition.x;
				GameManager.Instance.hurlePy = transform.localPosition.y;
			}
			GameManager.Instance.setCanHurlement();
		}			
	}	

	public bool isConfusion ()
	{
		if (timeConfusion > 0)
			return true;
		return false;
	}
	
	/// <summary>
	/// Starting at -1 makes the first drift push toward positive x; lasts 4 seconds.
	/// </summary>
	public void setConfusion ()
	{
		confusion = -1;
		timeConfusion = 4;
		if (mEffetConfusion == null) {
			mEffetConfusion = Instantiate (prefabEffetConfusion, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
			mEffetConfusion.GetComponent<EffetConfusion> ().setConfusion (this);			
		}
		sprite.color = new Color (0.6901961f, 0.49803922f, 1, 1);
	}
	
	public float getZonePiece ()
	{
		return zonePiece;
	}
	
	/// <summary>
	/// Only status -1 reparents, under panelF.
	/// </summary>
	public void setStatus (int s)
	{
		status = s;
		if (status == -1)
			gameObject.transform.parent = GameManager.Instance.panelF.transform;
	}
	
	/// <summary>
	/// Only a falling animal is reversed, to this type's rebond speed.
	/// </summary>
	public void rebound ()
	{
		if (vel.y<0)
			vel.y = rebond;
	}
	
	public int getTypeAnimal ()
	{
		return typeAnimal;
	}
}
