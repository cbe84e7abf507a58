/*
 * Boss alternates: when i is 0 it broadcasts "AI" to Enemy, otherwise it calls EnemyNext and
 * resets i.
 */
using UnityEngine;

[System.Serializable]
public class Gnom : MonoBehaviour {
	
	public Enemy Enemy;
	public int i =0;
	
	public void Start () {}
	
	public void Boss(){
		if (i == 0) {
			Enemy.BroadcastMessage("AI");
			i++;
		}else{
			Enemy.Game.EnemyNext();
			i=0;
		}
	}
}
