/*
 * Moves one particle under the given parent. setParticule sets the type, sprite, size, lifetime
 * and velocity. Update moves it each frame and shrinks it in step with its remaining life until it
 * is destroyed. Both types drift in x at a constant speed.
 */
using UnityEngine;

public class Particule : MonoBehaviour {
	public UISprite sprite;

	private float scale;
	private float initScale;
	private Vector2 vel;
	private float lifeTime;
	private float currentlifeTime;
	private int typeParticule;

	public int FLOCON = 1;
	public int ETOILE = 2;

	void Start () {

	}

	#region Update
	void Update () {
		Vector3 pos = transform.localPosition;

		//Deplcament X = Meme valeurs pour tout les types
		pos.x += vel.x*Time.deltaTime;

		if(typeParticule == FLOCON){//Calcul de chaque type

			// Snowflakes fall under a gravity of 8 units/s², using the constant-acceleration step
			// before the velocity is updated.
			pos.y += -8*Time.deltaTime*Time.deltaTime/2 + vel.y*Time.deltaTime;
			vel.y += -8*Time.deltaTime;

			currentlifeTime -= Time.deltaTime;
			// Scale falls linearly to 0 as life runs out; at half life it is half the initial
			// scale.
			scale = initScale*(currentlifeTime/lifeTime);
			transform.localScale = new Vector3(scale, scale, 0);

		}else if(typeParticule == ETOILE){

			pos.y += vel.y*Time.deltaTime;
			
			currentlifeTime -= Time.deltaTime;
			scale = initScale*(currentlifeTime/lifeTime);
			transform.localScale = new Vector3(scale, scale, 0);

		}

		transform.localPosition = pos;//applique

		//Mort
		if(scale <= 0){
			Destroy(gameObject);
		}
	}
	#endregion

	#region Generation gameManager

	public void setParticule(float x, float y, int t, float scale_, float angle_, Transform papa){
		sprite = GetComponent<UISprite>();
		gameObject.transform.parent = papa;

		typeParticule = t;

		//Appearence + vel + life
		if(typeParticule == FLOCON){
			// Picks flocon_2 or flocon_3 at random.
			sprite.spriteName = "flocon_"+(2+(int)(Random.value*2f));
			lifeTime = 1f;
			currentlifeTime = lifeTime;
			scale = scale_;
			initScale = scale;
			transform.localScale = new Vector3(scale, scale, 0);
			vel = new Vector2(-2f+Random.value*4f, 3f+Random.value*2f);

		}else if(typeParticule == ETOILE){
			sprite.spriteName = "star_on";
			lifeTime = 0.4f+Random.value*0.3f;
			currentlifeTime = lifeTime;
			// Star size ignores scale_ and is random in 20–40.
			scale = 20 + Random.value*20;
			initScale = scale;
			transform.localScale = new Vector3(scale, scale, 0);
			float power = 150+Random.value*50f;
			// angle_ is in degrees; e.g. 90 sends the star straight up at 150–200 units per
			// second.
			vel = new Vector2(Mathf.Cos(Mathf.Deg2Rad*angle_)*power, Mathf.Sin(Mathf.Deg2Rad*angle_)*power);
		}

		transform.localPosition = new Vector3(x, y, 0f);//placé
	}
	#endregion
}
