/*
 * Hands out copies of prefab in a cycle and reactivates each one as it is handed out.
 */
using UnityEngine;
using System.Collections.Generic;

public class EditedObjectPool : MonoBehaviour {

	public GameObject prefab;
	public int size = 10;

	private List<GameObject> pooled = new List<GameObject>();
	private int next = 0;

	public GameObject Instantiate(){
		// With size 10, calls 1 to 10 each create a copy and the 11th returns the first again.
		if(pooled.Count < size){
			pooled.Add(Instantiate(prefab) as GameObject);
		}
		GameObject pooled_object = pooled[next];
		next = (next + 1) % size;
		pooled_object.SetActive(true);
		return pooled_object;
	}
}
