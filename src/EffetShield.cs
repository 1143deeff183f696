using UnityEngine;

/// <summary>
/// Pulsing bubble around an animal while its shield lasts, then destroyed; Animal makes a new one
/// once its mEffetShield compares to null.
/// </summary>
public class EffetShield : MonoBehaviour {
	private UISprite sprite;
	private Animal animal;
	private float size;
	private float temps;

	void Start () {
	}

	void Update () {
		if (sprite == null)
			return;
		if (animal == null || !animal.isShield()) {
			Destroy(gameObject);
			return;
		}
		if (GameManager.Instance.getStatus() == GameManager.Instance.PAUSE)
			return;
		// Breathes by 5% either way, about once a second.
		temps += Time.deltaTime;
		float s = size * (1 + 0.05f * Mathf.Sin(temps * 6f));
		transform.localScale = new Vector3(s, s, transform.localScale.z);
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

	public void setShield(Animal a) {
		animal = a;
		sprite = GetComponent<UISprite>();
		gameObject.transform.parent = GameManager.Instance.panelC.transform;
		sprite.spriteName = "effet_bouclier";
		sprite.depth = 4;
		sprite.alpha = 0.8f;
		temps = 0;
		// The bubble covers the larger side of the animal.
		size = Mathf.Abs(animal.transform.localScale.x);
		if (animal.transform.localScale.y > size)
			size = animal.transform.localScale.y;
		size *= 1.3f;
		transform.localScale = new Vector3(size, size, transform.localScale.z);
		suivre();
	}
}
