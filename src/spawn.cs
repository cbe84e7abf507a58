using UnityEngine;
using System.Collections;

[System.Serializable]
public class spawn : MonoBehaviour {
	
	public void Start () {}
	
	// Новая комната: новые руны на всём поле
	public void Spawn () {
		BroadcastMessage("New");
	}
}
