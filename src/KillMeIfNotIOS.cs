using UnityEngine;

public class KillMeIfNotIOS : MonoBehaviour {
	/// <summary>
	/// Removes its object on the first frame whatever the platform.
	/// </summary>
	void Start () {
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
