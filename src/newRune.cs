/*
 * A collider not tagged enemy, DontColl, Player or null is appended to ToUse and copied into
 * Point; after 0.1 seconds each gets "UpNew" with this name, and this object is destroyed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NewRune : MonoBehaviour {
	
	public GameObject[] Point;
	public UnityScript.Lang.Array ToUse = new UnityScript.Lang.Array();
	
	public void Start () {
	
	}
	
	public void Update () {
	
	}
	
	public IEnumerator OnTriggerEnter (Collider C) {
	    if(C.tag == "enemy" || C.tag == "DontColl" || C.tag == "Player" || C.tag == "null" ){
	    }else{
	    ToUse.Add(C.gameObject);
		Point = (GameObject[])ToUse.ToBuiltin(typeof(GameObject));
		yield return new WaitForSeconds(0.1f);
		for(var q = 0; q < Point.Length; q++) Point[q].BroadcastMessage( "UpNew", gameObject.name);
		Destroy(gameObject);
		}
	}
	
}
