using UnityEngine;

/// <summary>
/// Pulsing bubble around an animal while its shield lasts.
/// </summary>
public class EffetShield : EffetSuivi {
	private float size;
	private float temps;

	protected override bool dure() {
		return animal.isShield();
	}

	protected override void anime() {
		// Breathes by 5% either way, about once a second.
		temps += Time.deltaTime;
		float s = size * (1 + 0.05f * Mathf.Sin(temps * 6f));
		transform.localScale = new Vector3(s, s, transform.localScale.z);
	}

	public void setShield(Animal a) {
		temps = 0;
		// The bubble covers the larger side of the animal.
		size = Mathf.Abs(a.transform.localScale.x);
		if (a.transform.localScale.y > size)
			size = a.transform.localScale.y;
		size *= 1.3f;
		attache(a, "effet_bouclier", size);
		sprite.alpha = 0.8f;
	}
}
