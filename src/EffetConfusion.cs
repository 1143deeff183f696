using UnityEngine;

/// <summary>
/// Stars turning above an animal's head while it is confused.
/// </summary>
public class EffetConfusion : EffetSuivi {
	private float angle;

	protected override bool dure() {
		return animal.isConfusion();
	}

	protected override void anime() {
		angle += 200f * Time.deltaTime;
		transform.localRotation = Quaternion.Euler(0, 0, angle);
	}

	// Sits on top of the head.
	protected override void suivre() {
		Vector3 p = animal.transform.position - transform.parent.position;
		transform.localPosition = new Vector3(p.x, p.y + animal.transform.localScale.y/2, -1);
	}

	public void setConfusion(Animal a) {
		angle = 0;
		attache(a, "effet_confusion", Mathf.Abs(a.transform.localScale.x) * 0.7f);
	}
}
