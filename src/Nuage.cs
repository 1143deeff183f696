/*
 * Animates one cloud. setNuage places it under GameManager's panelD at a random low height, with a
 * random size, direction and alpha. Update waits out the pop delay, grows the cloud past its
 * target size, shrinks it back and then bobs it. setState(3) switches it to a fade that also grows
 * it until it is destroyed.
 */
using UnityEngine;

public class Nuage : MonoBehaviour {
	private UISprite sprite;
	private float scale;
	private float fscale;
	private float ratio;
	private float alpha;
	private int state;
	private float tempsPop;
	private float yInit;
	private float yMove;
	private bool yMoveSens;
	private float flip;

	void Start () {
	}

	#region Update-> alive
	void Update () {
		//alpha et flip
		sprite.alpha = alpha;
		// Applied every frame, even during the pop delay, so the cloud stays at scale 0 until it
		// pops.
		transform.localScale = new Vector3(flip*scale*ratio, scale, transform.localScale.z);

		tempsPop -= Time.deltaTime;
		if(tempsPop <= 0){

			if(state == 0)//pop
			{
				scale += 3*Time.deltaTime;
				// Overshoots the target by 0.02, then state 1 shrinks it back to fscale.
				if(scale >= fscale+0.02f)
					state = 1;
			}else if(state == 1)//dezoom
			{
				scale -= 2*Time.deltaTime;
				if(scale <= fscale)
					state = 2;
			}else if(state == 3)//fade out
			{
				// The cloud grows as it fades, and goes once it is transparent.
				alpha -= 2.5f*Time.deltaTime;
				scale += 0.3f*Time.deltaTime;
				if(alpha <= 0f)
					Destroy(gameObject);
			}

			if(state == 2){//Yo
				if(yMoveSens)
				{
					yMove += 0.07f*Time.deltaTime;
					transform.localPosition = new Vector3(transform.localPosition.x, yInit+yMove, 0f);
					if(yMove > 0.05f){
						yMoveSens = false;
					}
				}else
				{
					yMove -= 0.07f*Time.deltaTime;
					transform.localPosition = new Vector3(transform.localPosition.x, yInit+yMove, 0f);
					if(yMove < -0.05f){
						yMoveSens = true;
					}
				}
			}
		}
	}
	#endregion
	
	#region fonctions GameManager	
	public void setNuage(float px, float pop){
		tempsPop = pop;

		flip = (int)(Random.value*3)-1;
		if((int)(Random.value*2)== 1){
			flip = -1;
		}else{
			flip = 1;
		}

		sprite = GetComponent<UISprite>();
		state = 0;
		scale = 0f;
		// Alpha can start as high as 1.7, which lengthens the fade in state 3 (1.7 at 2.5 per
		// second takes 0.68 s).
		alpha = 1f + Random.value*0.7f;
		sprite.depth = 0;

		float py = -1.8f - Random.value*0.2f;

		fscale = 0.45f + Random.value*0.2f;
		sprite.MakePixelPerfect();
		// The ratio is read from the native size given by MakePixelPerfect, before scale 0 is
		// applied.
		ratio = Mathf.Abs(transform.localScale.x) / transform.localScale.y;
		transform.localScale = new Vector3(scale*ratio, scale, transform.localScale.z);
		gameObject.transform.parent = GameManager.Instance.panelD.transform;
		transform.localPosition = new Vector3(px, py, 0f);

		yInit = py;
		yMove = -0.07f + Random.value*0.14f;
	}

	public void setState(int s){
		state = s;
	}

	public void down(){
		// Shifts the cloud 0.05 down in world space.
		transform.position = new Vector3(transform.position.x, transform.position.y-0.05f, transform.position.z);
	}
	#endregion
}
