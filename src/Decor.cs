/*
 * Scrolls scenery and score-sign sprites or labels down the play area while GameManager reports
 * GAME, destroying each once it passes the bottom bound. A setup method (setType, setPancarte or
 * setPancarteNum) sets type, appearance, parent panel and start position; until then type stays 0
 * and nothing moves.
 */
using System;
using UnityEngine;

public class Decor : MonoBehaviour {
	public UIAtlas atlasOther;
	public UIAtlas atlasDecor2;

	private UISprite sprite;
	private UILabel label;

	/// <summary>
	/// Scroll layer: 1 moves at full scroll speed, 2 at half; any other value leaves speed
	/// untouched.
	/// </summary>
	private int type;
	private float speed;
	private float flip;
	private float scale;
	private float scaleMove;
	private bool scaleMoveSens;
	private float ratio;

	void Start() {
	}

	void Update () {
		// Only GAME moves scenery; any other status freezes it in place.
		if (GameManager.Instance.getStatus() != GameManager.Instance.GAME)
			return;

		// Speed is re-read every frame, so decor already on screen follows later changes to the
		// scroll speed.
		if (type == 1) {
			speed = GameManager.Instance.getDefilSpeed();
		} else if (type == 2) {
			speed = GameManager.Instance.getDefilSpeed() / 2;
		}

		updateMove();
	}

	protected void updateMove() {
		float newY = transform.localPosition.y + speed * Time.deltaTime;
		transform.localPosition = new Vector3(transform.localPosition.x, newY, transform.localPosition.z);

		// Destroyed once its top edge (centre plus half height) is below -limMondeV, so it is
		// fully past the bottom bound.
		if (transform.localPosition.y < - GameManager.Instance.limMondeV - transform.localScale.y/2) {
			Destroy(this.gameObject);
		}
	}

	public void setPancarte(float posY) {
		this.gameObject.tag = "Untagged";

		sprite = GetComponent<UISprite>();
		sprite.alpha = 1;

		type = 1;

		sprite.atlas = atlasDecor2;

		scale = 0.55f;
		sprite.spriteName = "pancarte_high_score";
		sprite.depth = 2;
		transform.parent = GameManager.Instance.panelB.transform;
		sprite.MakePixelPerfect();
		// Width-to-height ratio of the pixel-perfect sprite; e.g. 200x100 gives 2, so localScale
		// becomes (1.1, 0.55) and the right edge sits at limMonde.
		ratio = sprite.transform.localScale.x / sprite.transform.localScale.y;
		
		transform.localScale = new Vector3(scale * ratio,scale,transform.localScale.z);
		transform.localPosition = new Vector3(GameManager.Instance.limMonde - transform.localScale.x/2,posY, -4);
	}

	public void setPancarteNum(float posY) {
		this.gameObject.tag = "Untagged";

		label = GetComponent<UILabel>();

		type = 1;

		scale = 0.4f;
		// The label's text is the Y position value itself.
		label.text = ""+posY;
		transform.parent = GameManager.Instance.panelB.transform;
		transform.localScale = new Vector3(scale,scale,transform.localScale.z);
		// A z of -5 puts the number in front of the sign, which uses -4.
		transform.localPosition = new Vector3(GameManager.Instance.limMonde - 0.84f,posY, -5);
	}

	public void setType(int t, float f, float posY, bool addMySize) {
		type = t;
		sprite = GetComponent<UISprite>();
		sprite.alpha = 1;

		int rand = 0;

		flip = f;

		if (type == 1) {
			sprite.atlas = atlasOther;

			rand = 1 + (int)(UnityEngine.Random.value * 4);
			if (flip == 1) {
				// Rerolls until the number differs from the last one picked on this side, so
				// neighbouring pieces never repeat; flip 1 and other values keep separate
				// histories.
				while (rand == GameManager.Instance.lastDecor1Dnum) { rand = 1 + (int)(UnityEngine.Random.value * 4); }
				GameManager.Instance.lastDecor1Dnum = rand;
			} else {
				while (rand == GameManager.Instance.lastDecor1Gnum) { rand = 1 + (int)(UnityEngine.Random.value * 4); }
				GameManager.Instance.lastDecor1Gnum = rand;
			}
			sprite.spriteName = "P1_Vegetation_" + rand;
			if (rand == 1 || rand == 2) {
				scale = 0.7f + UnityEngine.Random.value * 0.4f;
			} else {
				scale = 0.8f + UnityEngine.Random.value * 0.3f;
			}
			sprite.depth = 0;
			speed = GameManager.Instance.getDefilSpeed();
			gameObject.transform.parent = GameManager.Instance.panelB.transform;
		} else if (type == 2) {
			sprite.atlas = atlasDecor2;

			// Backgrounds 1 and 2 draw sprites 1 to 4; any other bgID draws 5 to 7.
			if (GameManager.Instance.bgID == 1 || GameManager.Instance.bgID == 2) {
				rand = 1 + (int)(UnityEngine.Random.value * 4);
			} else {
				rand = 5 + (int)(UnityEngine.Random.value * 3);
			}

			if (flip == 1) {
				while (rand == GameManager.Instance.lastDecor2Dnum) { 
					if (GameManager.Instance.bgID == 1 || GameManager.Instance.bgID == 2) {
						rand = 1 + (int)(UnityEngine.Random.value * 4);
					} else {
						rand = 5 + (int)(UnityEngine.Random.value * 3);
					}
				}
				GameManager.Instance.lastDecor2Dnum = rand;
			} else {
				while (rand == GameManager.Instance.lastDecor2Gnum) {
					if (GameManager.Instance.bgID == 1 || GameManager.Instance.bgID == 2) {
						rand = 1 + (int)(UnityEngine.Random.value * 4);
					} else {
						rand = 5 + (int)(UnityEngine.Random.value * 3);
					}
				}


				GameManager.Instance.lastDecor2Gnum = rand;
			}
			sprite.spriteName = "P2_Vegetation_" + rand;
			sprite.depth = 0;
			speed = GameManager.Instance.getDefilSpeed() / 2;

			scale = 2.6f + UnityEngine.Random.value * 0.6f;

			gameObject.transform.parent = GameManager.Instance.panelG.transform;
		}

		sprite.MakePixelPerfect();
		// Height-to-width ratio, so height becomes scale * ratio and the sprite keeps its
		// proportions at the chosen width.
		ratio = sprite.transform.localScale.y / sprite.transform.localScale.x;
		
		transform.localScale = new Vector3(scale,scale * ratio,transform.localScale.z);

		if (addMySize) {
			// Shifts up by half the height so posY marks the bottom edge instead of the centre.
			posY += transform.localScale.y/2;
		}

		// With flip 1 the right edge meets limMonde; with flip -1 the left edge meets -limMonde,
		// e.g. limMonde 5 and width 2 give x 4 or -4.
		transform.localPosition = new Vector3(flip * GameManager.Instance.limMonde - flip * transform.localScale.x/2,posY, 0);
	}
}
