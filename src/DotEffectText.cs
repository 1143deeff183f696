using UnityEngine;

/// <summary>
/// Short rising, fading "+number" (child label), or a ghost of the sprite spriteName (child sprite)
/// when number is -1. It turns itself inactive at the end so the pool can hand it out again.
/// </summary>
public class DotEffectText : MonoBehaviour {
	public UILabel label;
	public UISprite sprite;

	private float vie;
	private float dureeVie = 0.8f;
	private float vitesse = 0.7f;

	void Start () {
	}

	void Update () {
		if (vie <= 0)
			return;
		if (GameManager.Instance != null && GameManager.Instance.getStatus() == GameManager.Instance.PAUSE)
			return;

		vie -= Time.deltaTime;
		float yy = transform.localPosition.y + vitesse * Time.deltaTime;
		transform.localPosition = new Vector3(transform.localPosition.x, yy, transform.localPosition.z);

		float alpha = vie / dureeVie;
		if (alpha < 0)
			alpha = 0;
		label.alpha = alpha;
		sprite.alpha = alpha;

		if (vie <= 0) {
			gameObject.active = false;
		}
	}

	/// <summary>
	/// scale is the height in the parent's units. The "pasSuppr" tag keeps GameManager.init from
	/// destroying a pooled copy with the panel.
	/// </summary>
	public void setDot(int number, float x, float y, float scale, string spriteName, Transform parent) {
		gameObject.tag = "pasSuppr";
		gameObject.transform.parent = parent;
		transform.localPosition = new Vector3(x, y, -6);

		if (number == -1) {
			label.gameObject.active = false;
			sprite.gameObject.active = true;
			sprite.spriteName = spriteName;
			sprite.MakePixelPerfect();
			float ratio = sprite.transform.localScale.x / sprite.transform.localScale.y;
			sprite.transform.localScale = new Vector3(scale*ratio, scale, sprite.transform.localScale.z);
		} else {
			sprite.gameObject.active = false;
			label.gameObject.active = true;
			label.text = "+"+number;
			label.transform.localScale = new Vector3(scale, scale, label.transform.localScale.z);
		}
		label.alpha = 1;
		sprite.alpha = 1;
		vie = dureeVie;
	}
}
