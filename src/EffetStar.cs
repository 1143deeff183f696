using UnityEngine;

/// <summary>
/// One of the three small stars on panelStar: dim until goStar lights it with a short pop.
/// </summary>
public class EffetStar : MonoBehaviour {
	private UISprite sprite;
	private bool allumee;
	private float scale = 30f;
	private float pop;

	void Start () {
	}

	void Update () {
		if (sprite == null)
			return;
		if (pop > 0) {
			// The pop shrinks from 1.6 times back to the normal size in 0.3 s.
			pop -= 2f * Time.deltaTime;
			if (pop < 0)
				pop = 0;
			float s = scale * (1 + pop);
			transform.localScale = new Vector3(s, s, transform.localScale.z);
		}
	}

	/// <summary>
	/// x is in the parent's units (panelStar is a pixel panel). Resets the star to unlit, since
	/// GameManager keeps the same three stars across replays.
	/// </summary>
	public void setStar(float x, Transform parent) {
		sprite = GetComponent<UISprite>();
		gameObject.transform.parent = parent;
		allumee = false;
		pop = 0;
		sprite.spriteName = "petite_etoile_off";
		sprite.alpha = 0.5f;
		transform.localScale = new Vector3(scale, scale, transform.localScale.z);
		transform.localPosition = new Vector3(x, 0, 0);
	}

	public void goStar() {
		if (allumee)
			return;
		// Stars already lit beside this one pick the sound, so the first, second and third lit
		// play StarA, StarB and StarC.
		int deja = 0;
		if (transform.parent != null) {
			for (int i = 0; i < transform.parent.GetChildCount(); i++) {
				EffetStar es = transform.parent.GetChild(i).gameObject.GetComponent<EffetStar>();
				if (es != null && es != this && es.allumee)
					deja++;
			}
		}
		allumee = true;
		sprite.spriteName = "petite_etoile_on";
		sprite.alpha = 1;
		pop = 0.6f;
		if (deja == 0)
			SoundManager.Instance.playSound(SoundType.StarA);
		else if (deja == 1)
			SoundManager.Instance.playSound(SoundType.StarB);
		else
			SoundManager.Instance.playSound(SoundType.StarC);
	}
}
