/*
 * Boss broadcasts "DamS" with vector (0,1) to the game's player object.
 */
using UnityEngine;

[System.Serializable]
public class Plague : MonoBehaviour {
	
	public Enemy Enemy;
	public GameObject p;
	
	public void Start () {}
	
	public void Boss(){
		Enemy.Game.player.BroadcastMessage("DamS", new Vector2 (0,1));
	}
	
}
