using UnityEngine;

/// <summary>
/// Has no behaviour; attaching it changes nothing.
/// </summary>
public class CCTextTranslation : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	
	}
	
}
