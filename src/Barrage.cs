/*
 * Manages one cloud layer. addCouche lines the field's width with Nuage objects; while the layer
 * exists, Update bounces the first falling status-1 animal that reaches it and then dissolves the
 * whole layer.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Barrage : MonoBehaviour
{
	public GameObject prefabNuage;
	private List<Nuage> nuages;
	private float xnu;
	private bool couche;

	// Use this for initialization
	void Start ()
	{
		couche = false;
		nuages = new List<Nuage>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		foreach (Animal aa in GameManager.Instance.goAnimals) {
			if (aa!=null) {
				if (aa.getStatus () == 1) {
					// The bounce line is y = -2 plus half the animal's height.
					if (aa.transform.localPosition.y < -2 + aa.transform.localScale.y / 2 && aa.vel.y < 0 && couche) {
						aa.rebound ();
						SoundManager.Instance.playSound (SoundType.Bounce);
						destroyCouche();
					}
				}
			}
		}
	}
	
	public void addCouche(){
		if (!couche) {
			couche = true;
			xnu = -GameManager.Instance.limMonde;
			// Clouds are spaced 0.6 to 0.9 apart from the left wall to 0.5 past the right.
			while (xnu < GameManager.Instance.limMonde + 0.5) {
				GameObject go = Instantiate (prefabNuage, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
				go.GetComponent<Nuage> ().setNuage (xnu, UnityEngine.Random.value * 0.24f);
				nuages.Add (go.GetComponent<Nuage>());
				xnu += 0.6f + UnityEngine.Random.value * 0.3f;
			}
		}
	}
	
	/// <summary>
	/// Clears couche so addCouche can build a new layer.
	/// </summary>
	public void destroyCouche(){
		foreach (Nuage n in nuages) {
			n.setState(3);
		}
		nuages.Clear();
		couche = false;
	}
}
