using UnityEngine;

public class RumbleCam : MonoBehaviour {
	public Camera cam;
	private Vector2 vel;
	private int nShake;
	private float timeShake;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Each shake step lasts 0.02 seconds; the loop catches up on several steps when a frame is
		// long.
		if (timeShake > 0){
			timeShake -= Time.deltaTime;
		}
		while (timeShake <= 0 && (nShake>0 || vel.x > 0 || vel.y > 0)){
			
			// Offsets are random within ±vel/2 on each axis.
			float xPos = -vel.x / 2 + Random.value * vel.x;
			float yPos = -vel.y / 2 + Random.value * vel.y;
			
			
			cam.transform.position = new Vector3 (xPos,yPos,-49);
			// After nShake full-strength steps, the amplitude drops by 0.01 per step until both
			// reach 0.
			if (nShake==0){
				vel.x = Mathf.Max(0, vel.x - 0.01f);
				vel.y = Mathf.Max(0, vel.y - 0.01f);
			}else{
				nShake--;
			}
			timeShake += 0.02f;
		}
	}
	
	public void setRumble(float velX, float velY, int nbr){
		nShake = nbr;
		vel = new Vector2(velX, velY);
		timeShake = 0.02f;
	}
	static RumbleCam instance = null;
	
	void Awake(){
		instance = this;
	}
	public static RumbleCam Instance
	{
		get{
			return instance;
		}
	}
	
	
}
