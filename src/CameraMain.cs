using UnityEngine;

/// <summary>
/// Empty component with no runtime effect.
/// </summary>
public class CameraMain : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
