using UnityEngine;

/// <summary>
/// An effect that follows an animal on panelC while the animal's state lasts (dure), then destroys
/// itself; Animal makes a new one once its field compares to null.
/// </summary>
public abstract class EffetSuivi : MonoBehaviour {
	protected UISprite sprite;
	protected Animal animal;

	void Update () {
		if (sprite == null)
			return;
		if (animal == null || !dure()) {
			Destroy(gameObject);
			return;
		}
		if (GameManager.Instance.getStatus() == GameManager.Instance.PAUSE)
			return;
		anime();
	}

	// Follows after the animal has moved this frame.
	void LateUpdate () {
		if (animal != null)
			suivre();
	}

	protected abstract bool dure();

	protected abstract void anime();

	protected virtual void suivre() {
		Vector3 p = animal.transform.position - transform.parent.position;
		transform.localPosition = new Vector3(p.x, p.y, -1);
	}

	protected void attache(Animal a, string spriteName, float size) {
		animal = a;
		sprite = GetComponent<UISprite>();
		gameObject.transform.parent = GameManager.Instance.panelC.transform;
		sprite.spriteName = spriteName;
		sprite.depth = 4;
		transform.localRotation = Quaternion.identity;
		transform.localScale = new Vector3(size, size, transform.localScale.z);
		suivre();
	}
}
