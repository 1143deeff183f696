using UnityEngine;

/// <summary>
/// Turning magnet ring around an animal while its magnet lasts, then destroyed; Animal makes a new
/// one once its mEffetMagnet compares to null.
/// </summary>
public class EffetMagnet : MonoBehaviour {
	private UISprite sprite;
	private Animal animal;
	private float angle;

	void Start () {
	}

	void Update () {
		if (sprite == null)
			return;
		if (animal == null || !animal.isAimant()) {
			Destroy(gameObject);
			return;
		}
		if (GameManager.Instance.getStatus() == GameManager.Instance.PAUSE)
			return;
		angle += 120f * Time.deltaTime;
		transform.localRotation = Quaternion.Euler(0, 0, angle);
	}

	// Follows after the animal has moved this frame.
	void LateUpdate () {
		if (animal != null)
			suivre();
	}

	private void suivre() {
		Vector3 p = animal.transform.position - transform.parent.position;
		transform.localPosition = new Vector3(p.x, p.y, -1);
	}

	public void setMagnet(Animal a) {
		animal = a;
		sprite = GetComponent<UISprite>();
		gameObject.transform.parent = GameManager.Instance.panelC.transform;
		sprite.spriteName = "effet_aimant";
		sprite.depth = 4;
		angle = 0;
		// A ring a bit wider than the animal.
		float size = Mathf.Abs(animal.transform.localScale.x) * 1.4f;
		transform.localScale = new Vector3(size, size, transform.localScale.z);
		suivre();
	}
}
