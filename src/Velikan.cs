/*
 * Boss gathers active objects tagged Point, plays the camera's "Acion" animation, then sends "New"
 * to 17 random points, 0.01 seconds apart, possibly repeating.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Velikan : MonoBehaviour {

	public Enemy Enemy;
	public GameObject[] p;
	
	public void Start () {}



public IEnumerator Boss() {

	p = GameObject.FindGameObjectsWithTag("Point");

	Enemy.Cam.gameObject.GetComponent<Animation>().Play("Acion");

		
	for (var i = 0; i < 17; i++) {
		p[Random.Range (0,p.Length)].BroadcastMessage("New");
		yield return new WaitForSeconds(0.01f);
	}
	

}
}
