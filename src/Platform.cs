/*
 * Builds one scrolling platform strip and moves it with the level. setPlatform must be called once
 * after spawning: it picks the sprite and size from type, then anchors the strip to the left edge,
 * the right edge (mirrored) or the center of the world. Update then carries it by the scroll speed
 * each frame while the game is running and destroys it once it has left the bottom of the view.
 */
using UnityEngine;

public class Platform : MonoBehaviour {

	UISprite sprite;

	// Use this for initialization
	void Start () 
	{
			  
	}

	/// <summary>
	/// type selects the sprite and its size (values 1 to 9; any other value leaves scale and texW
	/// at 0, so the strip gets zero size), y is the top reference line, and posi picks the anchor
	/// (1 left, 2 right, 3 center; other values leave the transform as it is).
	/// </summary>
	public void setPlatform(int posi, float y, int type)
	{
		sprite = this.GetComponent<UISprite> ();

		this.gameObject.transform.parent = GameManager.Instance.panelE.transform;

		float scale = 0f;
		float texW = 0f;
		float scaleY = 0f;
		if(type == 1)
		{
			// Each type sets three values: scale is the height in world units, texW is the
			// sprite's width-to-height ratio read after MakePixelPerfect gives its native pixel
			// size, and scaleY lifts the strip above y.
			sprite.spriteName = "plateforme_"+type;
			scale = 0.8f;
			sprite.MakePixelPerfect();
			texW = sprite.transform.localScale.x / sprite.transform.localScale.y;
			scaleY = 0.15f;
		}
		if(type == 2)
		{
			sprite.spriteName = "plateforme_"+type;
			scale = 1.9f;
			sprite.MakePixelPerfect();
			texW = sprite.transform.localScale.x / sprite.transform.localScale.y;
			scaleY = 0.25f;
		}
		if(type == 3)
		{
			sprite.spriteName = "plateforme_"+type;
			scale = 1.2f;
			sprite.MakePixelPerfect();
			texW = sprite.transform.localScale.x / sprite.transform.localScale.y;
			scaleY = 0.85f;
		}
		if(type == 4)
		{
			sprite.spriteName = "plateforme_"+type;
			scale = 0.9f;
			sprite.MakePixelPerfect();
			texW = sprite.transform.localScale.x / sprite.transform.localScale.y;
			scaleY = 0.2f;
		}
		if(type == 5)
		{
			sprite.spriteName = "plateforme_"+type;
			scale = 0.9f;
			sprite.MakePixelPerfect();
			texW = sprite.transform.localScale.x / sprite.transform.localScale.y;
			scaleY = 0.2f;
		}
		if(type == 6)
		{
			sprite.spriteName = "plateforme_"+type;
			scale = 1.1f;
			sprite.MakePixelPerfect();
			texW = sprite.transform.localScale.x / sprite.transform.localScale.y;
			scaleY = 0.7f;
		}
		if(type == 7)
		{
			sprite.spriteName = "plateforme_"+type;
			scale = 0.9f;
			sprite.MakePixelPerfect();
			texW = sprite.transform.localScale.x / sprite.transform.localScale.y;
			scaleY = 0.15f;
		}
		if(type == 8)
		{
			sprite.spriteName = "plateforme_"+type;
			scale = 1.1f;
			sprite.MakePixelPerfect();
			texW = sprite.transform.localScale.x / sprite.transform.localScale.y;
			scaleY = 0.15f;
		}
		if(type == 9)
		{
			sprite.spriteName = "plateforme_"+type;
			scale = 1.1f;
			sprite.MakePixelPerfect();
			texW = sprite.transform.localScale.x / sprite.transform.localScale.y;
			scaleY = 0.73f;
		}

		if(posi == 1)
		{
			// Left anchor: the width is scale*texW and the left edge sits on -limMonde. The y puts
			// the top edge at y+scaleY; for example type 2 with y = 0 gives height 1.9 and center
			// -0.95+0.25 = -0.7.
			transform.localScale = new Vector3(scale*texW, scale, transform.localScale.z);
			transform.localPosition = new Vector3 (-GameManager.Instance.limMonde+transform.localScale.x/2f, y-transform.localScale.y/2f+scaleY, 0);
		}
		if(posi == 2)
		{
			// Negative x scale mirrors the sprite; Abs keeps the half-width positive so the right
			// edge sits on limMonde.
			transform.localScale = new Vector3 (-1f*scale*texW, scale , transform.localScale.z);
			transform.localPosition = new Vector3 (GameManager.Instance.limMonde-Mathf.Abs(transform.localScale.x/2f), y-transform.localScale.y/2f+scaleY, 0);
		}
		
		if(posi == 3)
		{
			transform.localScale = new Vector3(scale*texW, scale, transform.localScale.z);
			transform.localPosition = new Vector3 (0, y-transform.localScale.y/2f+scaleY, 0);
		}
		sprite.depth = 0 ;
			
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (GameManager.Instance.getStatus () != GameManager.Instance.GAME) {
						return;
				}
		updateMove();
	}

	protected void updateMove()
	{
		
		// Moves the world position, while the removal test below reads the local position.
		float y = transform.position.y + GameManager.Instance.getDefilSpeed()*Time.deltaTime;
		transform.position = new Vector3(transform.position.x, y, transform.position.z);

		// Removed only when the whole height has passed below -limMondeV.
		if(transform.localPosition.y < -GameManager.Instance.limMondeV-transform.localScale.y/2f)
		{
			Destroy(this.gameObject);
		}
	}
}
