/*
 * Flies the object through the waypoints in p at 0.5 units per physics step, each reached within
 * 0.01, then toward enemy, destroying itself on arrival or at once when enemy is null.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Effect : MonoBehaviour {
	
	public GameObject[] p;
	public GameObject enemy;
	public int id = 0;
	
	public void Start () {}
	
	// Летит по пути к цели
	public void FixedUpdate () {
		if (id < p.Length) {
			transform.position = Vector3.MoveTowards(transform.position, p[id].transform.position, 0.5f);
			if (Vector3.Distance(transform.position, p[id].transform.position) <= 0.01f) id++;
		} else if (enemy == null) Destroy(gameObject);
		else {
			transform.position = Vector3.MoveTowards(transform.position, enemy.transform.position, 0.5f);
			if (Vector3.Distance(transform.position, enemy.transform.position) <= 0.01f) Destroy(gameObject);
		}
	}
}
