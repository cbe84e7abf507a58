/*
 * A rune cell of the board: New names it after a random one of the letters T, g, Z, O and shows
 * the sprite at that index in look. Select swaps the cube between mat1 and mat2, and SelectAI
 * highlights it for 0.4 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Runs : MonoBehaviour {
	
	public GameObject pref; // предмет на точке
	public bool weap;
	public Player player;
	public Sprite[] look; // T, g, Z, O
	public SpriteRenderer Sprite;
	public Material mat1;
	public Material mat2;
	public MeshRenderer cube;
	
	public void Start () {}
	
	public void New () {
		UpNew("TgZO".Substring(Random.Range(0,4),1));
	}
	
	public void UpNew (string s) {
		name = s;
		Sprite.sprite = look["TgZO".IndexOf(s)];
	}
	
	public void Select (bool S) {
		if (S) cube.sharedMaterial = mat2;
		else cube.sharedMaterial = mat1;
	}
	
	public IEnumerator SelectAI () {
		Select(true);
		yield return new WaitForSeconds(0.4f);
		Select(false);
	}
	
	public void Rune () {
		GetComponent<Animation>().Play("Rune");
	}
	
	// Предмет в пустой слот оружия
	public void Loot () {
		if (!weap) return;
		var w = pref.GetComponent<weapon>();
		// The weapon goes to the first inactive slot; when every slot is active nothing changes
		// and the cell keeps the weapon.
		for (var i = 0; i < player.slot.Length; i++) if (!player.slot[i].active) {
			var s = player.slot[i].GetComponent<weapon>();
			s.Runepref = w.Runepref;
			s.DamXF = w.DamXF;
			s.DamTF = w.DamTF;
			s.Rune = w.Rune;
			s.RuneS = w.RuneS;
			s.DamH = w.DamH;
			s.DamS = w.DamS;
			s.Active = w.Active;
			s.sprite = w.sprite;
			s.clip = w.clip;
			player.slot[i].active = true;
			Destroy(pref);
			pref = null;
			weap = false;
			return;
		}
	}
}
