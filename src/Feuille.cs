using UnityEngine;

/// <summary>
/// A storm leaf: appears above the top edge, falls while the wind blows it toward
/// GameManager.getTempeteSens, and destroys itself once off screen.
/// </summary>
public class Feuille : MonoBehaviour {
	private UISprite sprite;
	private Vector2 vel;
	private float angle;
	private float vitesseAngle;
	private float temps;

	void Start () {
		sprite = GetComponent<UISprite>();
		// Reparent before sizing so localScale is measured under panelA.
		gameObject.transform.parent = GameManager.Instance.panelA.transform;
		sprite.spriteName = "feuille_"+(1+(int)(Random.value*3));

		float size = 0.15f + Random.value*0.15f;
		sprite.MakePixelPerfect();
		float ratio = sprite.transform.localScale.x / sprite.transform.localScale.y;
		transform.localScale = new Vector3(size*ratio, size, transform.localScale.z);

		// Starts anywhere across a width shifted one half-width upwind, so the gust covers the
		// whole screen.
		float sens = GameManager.Instance.getTempeteSens();
		float lim = GameManager.Instance.limMonde;
		float px = -lim + Random.value*lim*2 - sens*lim;
		transform.localPosition = new Vector3(px, GameManager.Instance.limMondeV + transform.localScale.y, 0);

		vel = new Vector2(sens*(1.5f + Random.value*1.5f), -(1f + Random.value*1.5f));
		angle = Random.value*360;
		vitesseAngle = -sens*(180 + Random.value*180);
		temps = Random.value*6;
	}

	void Update () {
		if (sprite == null)
			return;
		if (GameManager.Instance.getStatus() == GameManager.Instance.PAUSE)
			return;

		// The wind keeps pushing sideways; a sine on the fall makes it flutter.
		temps += Time.deltaTime;
		vel.x += GameManager.Instance.getTempeteSens() * 1.5f * Time.deltaTime;
		Vector3 pos = transform.localPosition;
		pos.x += vel.x * Time.deltaTime;
		pos.y += (vel.y + Mathf.Sin(temps*6f)*0.6f) * Time.deltaTime;
		transform.localPosition = pos;

		angle += vitesseAngle * Time.deltaTime;
		transform.localRotation = Quaternion.Euler(0, 0, angle);

		// Off screen below, or past the side it is blowing toward.
		float w = Mathf.Abs(transform.localScale.x);
		if (pos.y < -GameManager.Instance.limMondeV - transform.localScale.y
			|| (pos.x > GameManager.Instance.limMonde + w && vel.x > 0)
			|| (pos.x < -GameManager.Instance.limMonde - w && vel.x < 0)) {
			Destroy(gameObject);
		}
	}
}
