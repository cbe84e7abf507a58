/*
 * Spwan instantiates a random prefab from pref at each position in place, tags it decor and
 * parents it under this object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class decor : MonoBehaviour {
	
	public GameObject[] pref;
	public Vector3[] place;
	
	public void Start () {}
	
	public void Spwan () {
		for (var i = 0; i < place.Length; i++) {
			var d = (GameObject)Instantiate(pref[Random.Range(0,pref.Length)], place[i], transform.rotation);
			d.tag = "decor";
			d.transform.parent = transform;
		}
	}
}
