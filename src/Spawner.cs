/*
 * Fixed pool of inactive copies of one prefab, handed out in a ring instead of being created on
 * demand.
 */
using UnityEngine;


public class Spawner  {
	GameObject[] list;
	int cptList;
	public Spawner(GameObject prefab, int max){
		list = new GameObject[max];
		for (int i=0; i<max; i++){
			list[i] =  Object.Instantiate( prefab, new Vector3(0,0,0), Quaternion.identity) as GameObject;
			list[i].active = false;
		}
		
		cptList = 0;
		
	}
	public GameObject Instantiate(){
		int safeBreak = list.Length;
		GameObject res = list[cptList];
		// Taken before the search, so the search does not stop on it.
		res.active = true;
		// Moves to the next inactive slot within one lap; if all are active, the next call returns
		// an object already in use.
		do{
			safeBreak--;
			cptList++;
			if (cptList >= list.Length)
				cptList = 0;
		}while(list[cptList].active && safeBreak >= 0);
		return res;
	}
	
	public void resetAll(){
		for (int i=0; i<list.Length; i++){
			list[i].active = false;
		}
	}
	
}
