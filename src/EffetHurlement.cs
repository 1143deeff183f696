using UnityEngine;

/// <summary>
/// One wave of the lion's roar: leaves the animal at an angle, grows and fades, then is destroyed.
/// </summary>
public class EffetHurlement : MonoBehaviour {
	private UISprite sprite;
	private Vector2 vel;
	private float scale;
	private float alpha;

	void Start () {
	}

	void Update () {
		if (sprite == null)
			return;
		if (GameManager.Instance.getStatus() == GameManager.Instance.PAUSE)
			return;

		Vector3 pos = transform.localPosition;
		pos.x += vel.x * Time.deltaTime;
		pos.y += vel.y * Time.deltaTime;
		transform.localPosition = pos;

		// Grows 1.2 units per second and fades out in about 0.6 s.
		scale += 1.2f * Time.deltaTime;
		transform.localScale = new Vector3(scale, scale, transform.localScale.z);
		alpha -= 1.6f * Time.deltaTime;
		if (alpha < 0)
			alpha = 0;
		sprite.alpha = alpha;

		if (alpha <= 0) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// angle is in degrees, 0 to the right and counter-clockwise; the wave is turned to face it.
	/// </summary>
	public void setHurlement(Animal animal, float angle) {
		sprite = GetComponent<UISprite>();
		gameObject.transform.parent = GameManager.Instance.panelC.transform;
		sprite.spriteName = "onde_hurlement";
		sprite.depth = 4;
		alpha = 1;
		sprite.alpha = alpha;
		scale = 0.3f;
		transform.localScale = new Vector3(scale, scale, transform.localScale.z);
		transform.localRotation = Quaternion.Euler(0, 0, angle);

		float vitesse = 3f;
		vel = new Vector2(Mathf.Cos(Mathf.Deg2Rad * angle) * vitesse, Mathf.Sin(Mathf.Deg2Rad * angle) * vitesse);
		Vector3 p = animal.transform.position - transform.parent.position;
		transform.localPosition = new Vector3(p.x, p.y, -1);
	}
}
