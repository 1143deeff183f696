/*
 * Short-lived hit marker: setPaf parents it to GameManager's panelA, sets its scale, its position
 * and a 0.2 s timer, and Update counts the timer down before destroying it.
 */
using UnityEngine;

public class Paf : MonoBehaviour {
	private float time;

	#region unity
	void Start () {
	}
	
	void Update () {
		time -= Time.deltaTime;
		if(time <= 0)
			Destroy(gameObject);
	}
	#endregion

	public void setPaf(float x, float y){
		gameObject.transform.parent = GameManager.Instance.panelA.transform;
		transform.localScale = new Vector3(1.2f, 1.2f, transform.localScale.z);
		transform.localPosition = new Vector3(x, y, 0f);
		time = 0.2f;
	}
}
