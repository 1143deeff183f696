using UnityEngine;

/// <summary>
/// One pooled pick-up on panelB. Types 1 to 8 are the coin layout pieces (1 coin, 2 to 7 fruits,
/// 8 the big fruit), 9 to 13 bonuses (magnet, shield, rocket, regroup, cloud layer) and 14 to 16
/// hazards (confusion, storm, photographer). It scrolls with the world during play and goes back to
/// the pool (inactive, never destroyed) once collected or below the bottom edge.
/// </summary>
public class Item : MonoBehaviour {
	public GameObject prefabPaparazzi;

	private UISprite sprite;
	private int type;
	private int points;
	private int gold;
	private int animPiece;
	private float timeAnim;
	// An animal with a magnet pulls coins and fruits from this distance, at this speed.
	private float porteeAimant = 1.6f;
	private float vitesseAimant = 5f;
	// Sprites of types 9 to 16.
	private string[] nomsBonus = { "bonus_aimant", "bonus_bouclier", "bonus_fusee", "bonus_regroupement", "bonus_nuage", "malus_confusion", "malus_tempete", "malus_paparazzi" };

	void Start () {
	}

	void Update () {
		if (sprite == null)
			return;
		if (GameManager.Instance.getStatus() != GameManager.Instance.GAME)
			return;

		updateAnim();
		updateMove();
		// updateMove may already have sent the item back to the pool.
		if (gameObject.active)
			updateCol();
	}

	private void updateAnim() {
		if (type != 1)
			return;
		// The coin spins through piece_1 to piece_8 like GameManager's big coin.
		timeAnim += Time.deltaTime;
		while (timeAnim >= 0.06f) {
			timeAnim -= 0.06f;
			animPiece++;
			if (animPiece > 8)
				animPiece = 1;
		}
		sprite.spriteName = "piece_"+animPiece;
	}

	protected void updateMove() {
		float xx = transform.localPosition.x;
		float yy = transform.localPosition.y + GameManager.Instance.getDefilSpeed() * Time.deltaTime;

		if (type <= 8) {
			Animal cible = animalAimant(xx, yy);
			if (cible != null) {
				float dx = cible.transform.localPosition.x - xx;
				float dy = cible.transform.localPosition.y - yy;
				float dist = (float)System.Math.Sqrt(dx*dx + dy*dy);
				float pas = vitesseAimant * Time.deltaTime;
				if (pas > dist)
					pas = dist;
				if (dist > 0) {
					xx += dx / dist * pas;
					yy += dy / dist * pas;
				}
			}
		}
		transform.localPosition = new Vector3(xx, yy, transform.localPosition.z);

		if (transform.localPosition.y < -GameManager.Instance.limMondeV - transform.localScale.y/2) {
			gameObject.active = false;
		}
	}

	/// <summary>
	/// The nearest jumping animal with a magnet within porteeAimant, or null.
	/// </summary>
	private Animal animalAimant(float x, float y) {
		Animal res = null;
		float best = porteeAimant;
		foreach (Animal aa in GameManager.Instance.goAnimals) {
			if (aa != null && (aa.getStatus() == 1 || aa.getStatus() == 2) && aa.isAimant()) {
				float dx = aa.transform.localPosition.x - x;
				float dy = aa.transform.localPosition.y - y;
				float dist = (float)System.Math.Sqrt(dx*dx + dy*dy);
				if (dist < best) {
					best = dist;
					res = aa;
				}
			}
		}
		return res;
	}

	protected void updateCol() {
		// Same square test as Animal.updateCol: half the item's size plus the animal's zonePiece.
		foreach (Animal aa in GameManager.Instance.goAnimals) {
			if (aa != null && (aa.getStatus() == 1 || aa.getStatus() == 2)) {
				float colX = Mathf.Abs(transform.localScale.x)/2 + aa.getZonePiece();
				if (Mathf.Abs(transform.localPosition.x - aa.transform.localPosition.x) < colX) {
					if (Mathf.Abs(transform.localPosition.y - aa.transform.localPosition.y) < colX) {
						collect(aa);
						return;
					}
				}
			}
		}
	}

	private void collect(Animal aa) {
		GameManager gm = GameManager.Instance;
		gm.setHasCollectedSomething();
		if (type <= 8) {
			gm.coinCollected();
			gm.scorePlusPlus(points, gold);
			int gain = points;
			if (type == 1)
				gain = gold;
			gm.spawnDotText.Instantiate().GetComponent<DotEffectText>().setDot(gain, transform.localPosition.x, transform.localPosition.y, 0.3f, "", gm.panelB.transform);
			if (type == 1)
				SoundManager.Instance.playSound(SoundType.Coin);
			else
				SoundManager.Instance.playSound(SoundType.Collectible);
		} else if (type <= 13) {
			if (type == 9)
				aa.setAimant();
			if (type == 10)
				aa.setShield();
			if (type == 11)
				gm.setFusee();
			if (type == 12)
				gm.setRegroupement();
			if (type == 13 && gm.mBarrage != null)
				gm.mBarrage.GetComponent<Barrage>().addCouche();
			SoundManager.Instance.playSound(SoundType.Bonus);
		} else {
			if (type == 14)
				aa.setConfusion();
			if (type == 15)
				gm.setTempete();
			if (type == 16)
				Instantiate(prefabPaparazzi, new Vector3(0, 0, 0), Quaternion.identity);
			SoundManager.Instance.playSound(SoundType.Malus);
		}
		gameObject.active = false;
	}

	/// <summary>
	/// Sets up a pooled copy from scratch: type t at (x, y) on panelB. The "pasSuppr" tag keeps
	/// GameManager.init from destroying it with the panel; the pool's resetAll recycles it instead.
	/// </summary>
	public void setType(int t, float x, float y) {
		type = t;
		sprite = GetComponent<UISprite>();
		gameObject.tag = "pasSuppr";
		gameObject.transform.parent = GameManager.Instance.panelB.transform;
		transform.localRotation = Quaternion.identity;
		sprite.alpha = 1;
		sprite.color = new Color(1, 1, 1, 1);
		sprite.depth = 1;

		points = 0;
		gold = 0;
		animPiece = 1;
		timeAnim = 0;
		float size = 0.45f;

		if (type == 1) {
			gold = 1;
			size = 0.24f;
			sprite.spriteName = "piece_1";
		} else if (type >= 2 && type <= 7) {
			// Fruit type t is shop upgrade t-2, whose state 2 is the bought "x2".
			points = 10;
			if (PlayerPrefs.GetInt("itemShop_"+(type-2)) >= 2)
				points *= 2;
			size = 0.26f;
			sprite.spriteName = "collectible_"+(type-1);
		} else if (type == 8) {
			points = 50;
			size = 0.3f;
			sprite.spriteName = "collectible_7";
		} else {
			sprite.spriteName = nomsBonus[type-9];
		}

		sprite.MakePixelPerfect();
		// Height is size; width follows the sprite's own proportions.
		float ratio = sprite.transform.localScale.x / sprite.transform.localScale.y;
		transform.localScale = new Vector3(size*ratio, size, transform.localScale.z);
		transform.localPosition = new Vector3(x, y, 0);
	}
}
