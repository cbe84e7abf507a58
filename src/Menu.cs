/*
 * Plays Scr's "on" animation at start; a single touch is raycast up to 100 units from the main
 * camera, and hitting Story, Credit or Tutorial starts Load for its scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Menu : MonoBehaviour {

	public GameObject Scr;
	
	public void Start () {
		Scr.GetComponent<Animation>().Play("on");
	}
	
	public void Update () {
		if( Input.touchCount == 1 ){
			var b = Input.touches[0];
			Ray ray = Camera.main.ScreenPointToRay(b.position);
			
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, 100)){
				
				if(hit.collider.gameObject.name == "Story")StartCoroutine(Load("Home"));
				if(hit.collider.gameObject.name == "Credit")StartCoroutine(Load("credit"));
				if(hit.collider.gameObject.name == "Tutorial")StartCoroutine(Load("Tutorial_Muve"));
			
			}
			
		
		}
	}
	public IEnumerator Load(string s) {
	Scr.GetComponent<Animation>().Play("Screen");
	// Delays the scene change so the "Screen" animation can play first.
	yield return new WaitForSeconds(0.4f);
	Application.LoadLevel(s);
	}
}
