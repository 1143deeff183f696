using UnityEngine;

/// <summary>
/// Turning magnet ring around an animal while its magnet lasts.
/// </summary>
public class EffetMagnet : EffetSuivi {
	private float angle;

	protected override bool dure() {
		return animal.isAimant();
	}

	protected override void anime() {
		angle += 120f * Time.deltaTime;
		transform.localRotation = Quaternion.Euler(0, 0, angle);
	}

	public void setMagnet(Animal a) {
		angle = 0;
		// A ring a bit wider than the animal.
		attache(a, "effet_aimant", Mathf.Abs(a.transform.localScale.x) * 1.4f);
	}
}
