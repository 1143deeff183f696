using UnityEngine;

/// <summary>
/// Stars turning above an animal's head while it is confused, then destroyed; Animal makes a new
/// one once its mEffetConfusion compares to null.
/// </summary>
public class EffetConfusion : MonoBehaviour {
	private UISprite sprite;
	private Animal animal;
	private float angle;

	void Start () {
	}

	void Update () {
		if (sprite == null)
			return;
		if (animal == null || !animal.isConfusion()) {
			Destroy(gameObject);
			return;
		}
		if (GameManager.Instance.getStatus() == GameManager.Instance.PAUSE)
			return;
		angle += 200f * Time.deltaTime;
		transform.localRotation = Quaternion.Euler(0, 0, angle);
	}

	// Follows after the animal has moved this frame.
	void LateUpdate () {
		if (animal != null)
			suivre();
	}

	private void suivre() {
		// Sits on top of the head.
		Vector3 p = animal.transform.position - transform.parent.position;
		transform.localPosition = new Vector3(p.x, p.y + animal.transform.localScale.y/2, -1);
	}

	public void setConfusion(Animal a) {
		animal = a;
		sprite = GetComponent<UISprite>();
		gameObject.transform.parent = GameManager.Instance.panelC.transform;
		sprite.spriteName = "effet_confusion";
		sprite.depth = 4;
		angle = 0;
		float size = Mathf.Abs(animal.transform.localScale.x) * 0.7f;
		transform.localScale = new Vector3(size, size, transform.localScale.z);
		suivre();
	}
}
