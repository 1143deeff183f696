/*
 * Draws a vertical progress bar with a cursor near the left edge of panelA. setProgresseur must
 * run first, creating and sizing both sprites; setProgression then moves the cursor along the
 * bar's height.
 */
using UnityEngine;



public class Progresseur : MonoBehaviour {
	public GameObject prefabBarre;
	public GameObject prefabCurseur;
	private GameObject barre;
	private GameObject curseur;
	
	private float prog;
	// Use this for initialization
	void Start () {
	}
	public void setProgresseur(){
		barre = Instantiate( prefabBarre, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		barre.GetComponent<UISprite>().transform.parent = GameManager.Instance.panelA.transform;
		barre.GetComponent<UISprite>().depth = 0;
		float width = 0.18f;
		barre.GetComponent<UISprite>().MakePixelPerfect();
		// Keeps the pixel-perfect aspect while forcing width to 0.18: a native 20×100 scale gives
		// ratio 5 and a 0.18×0.9 bar.
		float ratio = barre.GetComponent<UISprite>().transform.localScale.y/barre.GetComponent<UISprite>().transform.localScale.x;
		barre.GetComponent<UISprite>().transform.localScale = new Vector3(width,width*ratio, barre.GetComponent<UISprite>().transform.localScale.z );
		if (GameManager.Instance.modeSurvival){
			barre.GetComponent<UISprite>().spriteName = "barre_progression_survival";
			// The left edge sits 0.1 inside the world's left limit; survival mode also lowers the
			// bar by 8% of the vertical limit.
			barre.transform.localPosition = new Vector3(-GameManager.Instance.limMonde+barre.transform.localScale.x/2 + 0.1f, -GameManager.Instance.limMondeV* 0.08f, 0);
		}else{
			barre.GetComponent<UISprite>().spriteName = "barre_progression";
			barre.transform.localPosition = new Vector3(-GameManager.Instance.limMonde+barre.transform.localScale.x/2 + 0.1f, 0, 0);	
		}
		
		
		curseur = Instantiate( prefabCurseur, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		curseur.GetComponent<UISprite>().transform.parent = GameManager.Instance.panelA.transform;
			curseur.GetComponent<UISprite>().depth = 0;
		width = 0.25f;
		curseur.GetComponent<UISprite>().MakePixelPerfect();
		ratio = curseur.GetComponent<UISprite>().transform.localScale.y/curseur.GetComponent<UISprite>().transform.localScale.x;
		curseur.GetComponent<UISprite>().transform.localScale = new Vector3(width,width*ratio, curseur.GetComponent<UISprite>().transform.localScale.z );
	}
	public void setProgression(float p){
		prog = p;
		// p from 0 to 1 maps from 48% below to 48% above the bar centre: with height 0.9 centred
		// at y 0, p=0 gives -0.432, p=0.5 gives 0 and p=1 gives 0.432.
		curseur.transform.localPosition = new Vector3(-GameManager.Instance.limMonde+curseur.transform.localScale.x/2 + 0.15f, barre.transform.localPosition.y-barre.transform.localScale.y*0.48f + barre.transform.localScale.y*0.96f*prog, 0);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
