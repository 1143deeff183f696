/*
 * Runs a cage object that scrolls with the level and traps the first active animal it overlaps.
 * setPrison places it with its base at the given y and spawns a warning marker, which is removed
 * once the cage has scrolled into the lower half, is pushed away or leaves the view. Each frame
 * Update scrolls it, tests for captures until used is set, and plays a short scale pop after a
 * capture. If howling was allowed when the cage was created and is no longer allowed, the cage is
 * pushed away from the howl point while spinning, and stops capturing.
 */
using UnityEngine;

public class Prison : MonoBehaviour {

	UISprite sprite;

	public GameObject attention;

	/// <summary>
	/// scale is the height being animated, fscale its rest value, ratio the sprite's
	/// width-to-height ratio.
	/// </summary>
	float scale;
	float fscale;
	float ratio;

	/// <summary>
	/// 0 idle, 1 growing, 2 shrinking back.
	/// </summary>
	int stateAnim;



	/// <summary>
	/// Set after a capture, a push-away, or once the cage is below the player; stops all further
	/// captures.
	/// </summary>
	bool used;

	/// <summary>
	/// 0 when not pushed; otherwise 1 or -1, giving the spin direction.
	/// </summary>
	int degageHurlement;
	float rotation;

	/// <summary>
	/// Howl state seen at creation; only a change from allowed to not allowed triggers the
	/// push-away.
	/// </summary>
	bool canHurleAtInit;
	float angleDegageHurlement;

	// Use this for initialization
	void Start () 
	{

	}
	
	void Update()
	{
		if(this.transform.localPosition.y < GameManager.Instance.limMondeV/2  && attention != null)
		{
			attention.GetComponent<scriptAttention>().del();
		}

		if(GameManager.Instance.getStatus() == GameManager.Instance.GAME)
		{
			updateMove();
		}
		if(!used)
		{
			updateCol();
		}

		if(degageHurlement != 0)
		{
			updateDegageHurlement();
		}
		// The used check makes the push-away fire only once.
		if(!used && canHurleAtInit && !GameManager.Instance.canHurlement())
		{
			setDegageHurlement();
		}

		// The pop grows at 5 per second to 0.2 above rest (about 0.04 s), then shrinks at 4 per
		// second (0.05 s) and snaps back to exactly fscale.
		if(stateAnim == 1)
		{
			scale += 5*Time.deltaTime;
			if(scale >= fscale+0.2f)
			{
				stateAnim = 2;
			}
		}else if(stateAnim == 2)
		{
			scale -= 4*Time.deltaTime;
			if(scale <= fscale)
			{
				stateAnim = 0;
				scale = fscale;
			}
		}

		// Applied every frame, so the width always keeps the sprite ratio.
		this.transform.localScale = new Vector3(scale*ratio, scale, this.transform.localScale.z);
	}

	public GameObject prefabAttention;

	protected void updateMove()
	{
			// Scrolling stops while the cage is being pushed away; updateDegageHurlement moves it
			// then.
			if(degageHurlement == 0)
			{
				float y = this.transform.localPosition.y + (GameManager.Instance.getDefilSpeed())*Time.deltaTime;
				this.transform.localPosition = new Vector3(this.transform.localPosition.x, y, this.transform.localPosition.z);
			}

			// Once below the player's bar the cage can no longer trap anything.
			if(this.transform.localPosition.y < GameManager.Instance.goPlayer.transform.localPosition.y)
			{
					used = true;
			}
		
			// Removed when fully past the bottom or either side of the world, and the warning
			// marker with it.
			if(this.transform.localPosition.y < -GameManager.Instance.limMondeV-this.transform.localScale.y/2f ||
		   this.transform.localPosition.x < -GameManager.Instance.limMonde-this.transform.localScale.x/2f || 
		   this.transform.localPosition.x > GameManager.Instance.limMonde+this.transform.localScale.x/2f)
			{
					if(attention != null)
					{
						attention.GetComponent<scriptAttention>().del();
					}

					Destroy(this.gameObject);
			}
	}

	void updateCol()
	{
		foreach (Animal ani in GameManager.Instance.goAnimals)
		{
			// Only animals with status 1 are caught, and none while shielded or while the rocket
			// is active.
			if(ani != null && ani.getStatus() == 1 && !ani.isShield() && !GameManager.Instance.isFusee())
			{
					// The hit box is the sum of both half-widths minus 0.52, and the same distance
					// is used on both axes, so the two must overlap well before a capture.
					float dist = this.transform.localScale.x/2f+Mathf.Abs(ani.transform.localScale.x)/2f-0.52f;
					if(this.transform.localPosition.x > ani.transform.localPosition.x - dist)
					{
							if(this.transform.localPosition.x < ani.transform.localPosition.x + dist)
							{
									if(this.transform.localPosition.y > ani.transform.localPosition.y - dist)
									{
											if(this.transform.localPosition.y < ani.transform.localPosition.y + dist)
											{
												// The animal is frozen, set in the cage with its own
												// offset and passed to killAnimal. The return ends
												// the loop at the first capture.
												ani.setStatus(-1);
												ani.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y+ani.getOffsetAnimal(), this.transform.localPosition.z);

												GameManager.Instance.killAnimal(ani, false);

												SoundManager.Instance.vibrate();
												SoundManager.Instance.playSound(SoundType.Lock);

												used = true;
												stateAnim = 1;
												return;
											}
									}
							}
					}
			}
		}
	}

	void updateDegageHurlement()
	{
			// Moves 4 units per second along the angle from the howl point to the cage, so it
			// flies straight away from it.
			this.transform.localPosition = new Vector3(this.transform.localPosition.x + Mathf.Cos(angleDegageHurlement)*4f*Time.deltaTime,
		                                          	   this.transform.localPosition.y + Mathf.Sin(angleDegageHurlement)*4f*Time.deltaTime, 
		                                           	   this.transform.localPosition.z);
			// Spins at 150 degrees per second and keeps the angle within 0 to 360.
			rotation -= degageHurlement*150*Time.deltaTime;
			if(rotation < 0)
			{
					rotation += 360;
			}
			if(rotation > 360)
			{
					rotation -= 360;
			}
			this.transform.localRotation = Quaternion.Euler(0f, 0f, rotation);
	}

	public void setDegageHurlement()
	{
			// A howl to the left of the cage gives 1, so the rotation decreases; a howl on the
			// right spins it the other way.
			if( GameManager.Instance.hurlePx < this.transform.localPosition.x)
			{
					degageHurlement = 1;
			}else
			{
					degageHurlement = -1;
			}
			
			angleDegageHurlement = Mathf.Atan2(this.transform.localPosition.y -  GameManager.Instance.hurlePy, this.transform.localPosition.x -  GameManager.Instance.hurlePx);
			
			if(attention != null)
			{
				attention.GetComponent<scriptAttention>().del();
			}
			used = true;
	}

	/// <summary>
	/// y is the base line: half the height is added below, so the cage's bottom edge rests on it.
	/// </summary>
	public void setPrison(float x, float y)
	{
		canHurleAtInit = GameManager.Instance.canHurlement();
		sprite = this.GetComponent<UISprite> ();
		
		this.gameObject.transform.parent = GameManager.Instance.panelDb.transform;

		used = false;

		fscale = 1.3f;
		scale = fscale;

		sprite.MakePixelPerfect ();
		ratio = sprite.transform.localScale.x / sprite.transform.localScale.y;
		this.transform.localScale = new Vector3(scale*ratio, scale, this.transform.localScale.z);

		degageHurlement = 0;

		y += this.transform.localScale.y/2;
		this.transform.localPosition = new Vector3 (x, y, 0);

		attention = Instantiate(prefabAttention, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		attention.GetComponent<scriptAttention>().setAttention(x);
		
		sprite.depth = 1;

				
	}
}
