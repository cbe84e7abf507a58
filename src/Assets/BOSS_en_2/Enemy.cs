using UnityEngine;
using System.Collections;

[System.Serializable]
public class Enemy : MonoBehaviour {

	public int Heall;
	public int	Shield;
	public int	Wait;
	public int	Dam;
	public int	Active;
	public int 	Cost;
	public bool	Die;
	public GameObject DieEf;
	public GameObject DieRune;
	public int tRune;
	public int xRune;
	public int zRune;
	public int oRune;
	public int Waitconst;
	public int Heallconst;
	public int Shieldconst;
	public int Activeconst;
	public SpriteRenderer Sprite;
	public TextMesh WaitM;
	public TextMesh HeallM;
	public TextMesh ShieldM;
	public Material mat1;
	public Material mat2;
	public MeshRenderer cube;
	public bool	sel;
	public GameObject Cam;
	public GameObject[] Point;
	public GameObject[] pointsToUse;
	public Game Game;
	public GameObject Kolo;
	public GameObject zone;
	public int Caunt=0;
	public Vector2 X;
	public int Muverand;
	public string[] Rune;
	public GameObject DamLine;
	public GameObject MuveLine;
	public Seldam ScriptLine;
	public bool muveonce=false;
	public Vector3 cor;
	public Sprite sFace;
	public SpriteRenderer SpriteFace;
	public TextMesh ActiveM;
	public TextMesh InterFPlayerH;
	public TextMesh InterFPlayerS;
	public GameObject interPlayer;
	public TextMesh InterFEnemyH;
	public TextMesh InterFEnemyS;
	public int EnemyShield;
	public TextMesh formul;
	public GameObject Face;
	public GameObject ef;
	public TextMesh DamEff;
	public TextMesh ShEff;
	public GameObject DesEff;
	public TextMesh S_Eff;
	public TextMesh H_Eff;
	public TextMesh Banner;
	public GameObject[] Drop;
	public bool ifbossEnd=false;
	public bool ifbossStart=false;
	public bool ifbossEnd2=false;
	private UnityScript.Lang.Array ar = new UnityScript.Lang.Array();

	// Use this for initialization
	IEnumerator Start()
	{
		// The short delay before reading from Game suggests Game may still be setting up its
		// shared UI references; those references (health/shield readouts, formula text, face
		// sprite) are copied from it here, so Start must finish before AI or Muve use them.
		yield return new WaitForSeconds(0.1f);
		Cam=GameObject.FindGameObjectWithTag("MainCamera");
		
		
		InterFEnemyH=Game.InterFEnemyH;
		InterFEnemyS=Game.InterFEnemyS;
		formul=Game.formul;
		SpriteFace=Game.SpriteFace;
		Face=Game.Face;

		// The live values are reset from their *const counterparts, which act as the maximum and
		// reset value for each counter.
		Wait=Waitconst;
		Heall=Heallconst;
		Active=Activeconst;
		ActiveM.text=""+Activeconst;
		Shield=Shieldconst;
		if(Wait>0) WaitM.gameObject.active=true;
		Kolo.active=true;
		yield return new WaitForSeconds(0.3f);
		// The first intent is only index 0 or 1, so the opening move is always one of the two
		// attack runes; Muve later picks from the whole Rune array.
		Muverand=Random.Range(0,2);
		WaitM.text=Rune[Muverand];
	}

	
	public  void Show () 
	{
		
		if(!Die)
		{
			// Only the first Activeconst points on the current path are highlighted; for example,
			// with Activeconst 3 and five points, points 0 to 2 get Select(true).
			for (var i = 0; i < pointsToUse.Length; i++)  if(i<Activeconst)  pointsToUse [i].BroadcastMessage ("Select", true);

			// Rebuilding pointsToUse from ar clears the collected path, so the next call to Show
			// starts again from what is added afterwards.
			pointsToUse = ar.ToBuiltin(typeof(GameObject)) as GameObject[];
		}
		
		
	}
	
	public  void FixedUpdate () 
	{
		HeallM.text=""+Heall;
		ShieldM.text=""+Shield;
		if(muveonce)
		{
			// At 0.5 units per physics step the sprite reaches cor within a few steps; the slide
			// ends once it is within 0.01 units, and Muve relies on this to animate the position
			// swap.
			transform.position=Vector3.MoveTowards(transform.position,cor, 0.5f);
			var x=Vector3.Distance(transform.position,cor);
			if(x<=0.01f) muveonce=false;
		}
		
	}
	
	public IEnumerator AI () 
	{
		
		if(!Die)
		{
			Active=Activeconst;
			ActiveM.text=""+Activeconst;
			// The path list is cleared before the intent runs, so the attack branches work on
			// whatever pointsToUse holds by the time their one-second wait ends.
			pointsToUse = ar.ToBuiltin(typeof(GameObject)) as GameObject[];
			// The intent only fires when the Wait counter is 0; each branch sets Wait back to
			// Waitconst afterwards.
			if(Wait==0)
			{
				zone.active=true;
				// 5. Лодка
				if(Rune[Muverand]=="T")
				{
					DamLine.active=true;
					yield return new WaitForSeconds(1);
					// The attack only lands if the enemy's action points cover the whole path;
					// otherwise it skips straight to Muve.
					if(Active>= pointsToUse.Length)
					{
						Banner.text="attack";
						Banner.gameObject.active=true;
						for (var i = 0; i < pointsToUse.Length; i++)
						{
							pointsToUse [i].BroadcastMessage ("SelectAI");
							// Caunt counts the path points whose name matches the current rune,
							// and that count becomes the damage; for example, two "T" points on
							// the path deal 2.
							if(pointsToUse [i].name==Rune[Muverand]){Caunt++;pointsToUse [i].BroadcastMessage ("Rune");}
						}
						yield return new WaitForSeconds(0.4f);
						for (var i = 0; i < pointsToUse.Length; i++)  pointsToUse [i].BroadcastMessage ("New");
						Debug.LogWarning("TTTTT");
						formul.text="t+"+Caunt+" g+"+0+" o+"+0+" z+"+0;
						if(Caunt>=1)
						{
							Face.active=true;
							Face.transform.position=Game.player.gameObject.transform.position;
							var eff=Instantiate(ef, transform.position, transform.rotation) as GameObject;
							eff.GetComponent<Effect>().p=pointsToUse;
							eff.GetComponent<Effect>().enemy=Game.player.gameObject;
							// The preview matches what DamH does on the player's side: shield
							// absorbs first. For example, with Caunt 4 and player shield 1, it
							// shows shield -1 and health -3.
							if(Game.player.Shield<Caunt)
							{InterFEnemyH.text="-"+(Caunt-Game.player.Shield); InterFEnemyS.text="-"+Game.player.Shield;}
							else{InterFEnemyS.text="-"+Caunt;InterFEnemyH.text="-"+0;}                    
						}
						formul.gameObject.GetComponent<Animation>().Play("Formula");
						yield return new WaitForSeconds(0.6f);
						if(Caunt>=1)
						{Game.player.BroadcastMessage("DamH",Caunt);Face.active=false;}
						else{Banner.text="miss";Banner.gameObject.active=true;Face.active=false;}
						Active-=pointsToUse.Length;
						yield return new WaitForSeconds(1);
						StartCoroutine(Muve());
						Wait=Waitconst;
						WaitM.gameObject.active=true;
						formul.text="t+"+0+" g+"+0+" o+"+0+" z+"+0;
						InterFEnemyS.text="-"+0;
						InterFEnemyH.text="-"+0;
					}
					
					else
					{
						yield return new WaitForSeconds(1);
						StartCoroutine(Muve());
						Wait=Waitconst;
						WaitM.gameObject.active=true;
						formul.text="t+"+0+" g+"+0+" o+"+0+" z+"+0;
						InterFEnemyS.text="-"+0;
						InterFEnemyH.text="-"+0;
					}
					
					if(ifbossStart) BroadcastMessage("Boss");
				}
				//6 Меч
				
				if(Rune[Muverand]=="g")
				{
					DamLine.active=true;
					yield return new WaitForSeconds(1);
					if(Active>=pointsToUse.Length)
					{
						Banner.text="attack";
						Banner.gameObject.active=true;
						for (var i = 0; i < pointsToUse.Length; i++)
						{
							pointsToUse [i].BroadcastMessage ("SelectAI");
							if(pointsToUse [i].name==Rune[Muverand]){Caunt++;pointsToUse [i].BroadcastMessage ("Rune");}
						}
						yield return new WaitForSeconds(0.4f);
						for (var i = 0; i < pointsToUse.Length; i++)  pointsToUse [i].BroadcastMessage ("New");
						Debug.LogWarning("GGGG");
						// The split gives the odd extra point to shield. For example, Caunt 4
						// gives (2,2), Caunt 5 gives (3,2) and Caunt 1 gives (1,0), using integer
						// division.
						if(Caunt==2 || Caunt==4 || Caunt==6 || Caunt==8)
						{
							X.x=Caunt/2;
							X.y=Caunt/2;
						}
						else
						{
							X.x=(Caunt+1)/2;
							X.y=(Caunt-1)/2;
						}
						formul.text="t+"+0+" g+"+Caunt+" o+"+0+" z+"+0;
						if(Caunt>=1)
						{
							Face.active=true;
							Face.transform.position=Game.player.gameObject.transform.position;
							var eff=Instantiate(ef, transform.position, transform.rotation) as GameObject;
							eff.GetComponent<Effect>().p=pointsToUse;
							eff.GetComponent<Effect>().enemy=Game.player.gameObject;
							// If the player's shield can't absorb X.x, the preview moves the
							// overflow onto health. For example, X=(3,2) against shield 1 shows
							// shield -1 and health -4.
							if(Game.player.Shield>=X.x)
							{InterFEnemyS.text="-"+X.x;InterFEnemyH.text="-"+X.y;}
							else{InterFEnemyH.text="-"+(X.y+(X.x-Game.player.Shield));InterFEnemyS.text="-"+Game.player.Shield;}                  
						}
						formul.gameObject.GetComponent<Animation>().Play("Formula");
						yield return new WaitForSeconds(0.6f);
						if(Caunt>=1)
						{Game.player.BroadcastMessage("DamS",X);Face.active=false;}
						else{Banner.text="miss";Banner.gameObject.active=true;Face.active=false;}
						Active-=pointsToUse.Length;
						yield return new WaitForSeconds(1);
						StartCoroutine(Muve());
						Wait=Waitconst;
						WaitM.gameObject.active=true;
						formul.text="t+"+0+" g+"+0+" o+"+0+" z+"+0;
						InterFEnemyS.text="-"+0;
						InterFEnemyH.text="-"+0;
					}
					
					
					else
					{
						yield return new WaitForSeconds(1);
						StartCoroutine(Muve());
						Wait=Waitconst;
						WaitM.gameObject.active=true;
						formul.text="t+"+0+" g+"+0+" o+"+0+" z+"+0;
						InterFEnemyS.text="-"+0;
						InterFEnemyH.text="-"+0;
					}
					
					if(ifbossStart) BroadcastMessage("Boss");
				}
				//0 сердце
				
				if(Rune[Muverand]=="Z")
				{
					if(Heall<Heallconst)
					{
						Kolo.active=true;
						yield return new WaitForSeconds(1);
						// Healing counts matching rune points across the whole board, not just the
						// path, and resets each one through SelectAI and New.
						for (var i = 0; i < Point.Length; i++)  if(Point[i].name==Rune[Muverand]){Caunt++;Point [i].BroadcastMessage ("SelectAI");Point [i].BroadcastMessage ("New");}             
						InterFPlayerH.text="+"+Caunt;
						yield return new WaitForSeconds(0.5f);
						// Healing is capped at Heallconst. For example, with Heall 3, Heallconst 5
						// and Caunt 4, the enemy shows +2 and Heall becomes 5.
						if(Heall==Heallconst){}
						else if(Heall+Caunt>Heallconst){H_Eff.text="+"+(Heallconst-Heall);H_Eff.gameObject.active=true;Heall=Heallconst;}
						else {H_Eff.gameObject.active=true;H_Eff.text="+"+Caunt;Heall+=Caunt;}
						Debug.LogWarning("777");
						
						Wait=Waitconst;
						WaitM.gameObject.active=true;
						Caunt=0;
					}
					yield return new WaitForSeconds(2);
					StartCoroutine(Muve());
					Wait=Waitconst;
					WaitM.gameObject.active=true;
					InterFPlayerH.text="+"+0;
				}
				//1 Щит
				
				if(Rune[Muverand]=="O")
				{
					// Mirrors the heal branch for Shield, capped at Shieldconst; a full shield
					// skips the gain but still moves.
					if(Shield<Shieldconst)
					{
						Kolo.active=true;
						yield return new WaitForSeconds(1);
						for (var i = 0; i < Point.Length; i++)  if(Point[i].name==Rune[Muverand]){Caunt++;Point [i].BroadcastMessage ("SelectAI");Point [i].BroadcastMessage ("New");}
						InterFPlayerS.text="+"+Caunt;
						yield return new WaitForSeconds(0.5f);
						if(Shield==Shieldconst){}
						else if(Shield+Caunt>Shieldconst){S_Eff.text="+"+(Shieldconst-Shield);S_Eff.gameObject.active=true;Shield=Shieldconst;}
						else{S_Eff.text="+"+Caunt;S_Eff.gameObject.active=true;Shield+=Caunt;}
						Debug.LogWarning("777");
						
						Wait=Waitconst;
						WaitM.gameObject.active=true;
						Caunt=0;
					}
					yield return new WaitForSeconds(2);
					StartCoroutine(Muve());
					Wait=Waitconst;
					WaitM.gameObject.active=true;
					InterFPlayerS.text="+"+0;
				}
				
				
				// Caunt is shared by all branches, so it has to be zeroed here or the next turn's
				// count would add onto this one.
				Caunt=0;}
			
		}
		else if(ifbossEnd) BroadcastMessage("Boss");
		else{Game.EnemyNext();if (ifbossEnd2)BroadcastMessage("Boss");}
	}
	
	public IEnumerator Muve () 
	{
		// выбори ход противника
		Debug.LogWarning("777");
		Banner.text="muve";Banner.gameObject.active=true;
		DamLine.active=true;
		yield return new WaitForSeconds(0.5f);
		// When the measured line length is no more than 70% of Activeconst (3.5 for Activeconst
		// 5), or there is no path, the enemy swaps with a random board point instead of following
		// the path.
		if(ScriptLine.dist<=Activeconst*0.7f || pointsToUse.Length==0)
		{
			//переместим в случайное место
			var pointRand=Random.Range(0,Point.Length);
			
			Vector3 cor1= gameObject.transform.position;
			// The swap works by sliding the enemy toward the point through FixedUpdate while the
			// point is teleported onto the enemy's old position.
			cor=Point[pointRand].transform.position;
			muveonce=true;
			yield return new WaitForSeconds(0.05f);
			Point[pointRand].transform.position=cor1;
			Point[pointRand].GetComponent<Animation>().Play("Up-Down");
			// Active is spent to 0 on moving, so AI refills it from Activeconst at the start of
			// the next turn.
			Active=0;
			yield return new WaitForSeconds(0.3f);
			
			Kolo.active=true;
			
			
			
		}
		else
		{
			DamLine.active=true;
			yield return new WaitForSeconds(1);
			//переместим в место с рунами
			Vector3 cor1= gameObject.transform.position;
			cor=pointsToUse[0].transform.position;
			muveonce=true;
			yield return new WaitForSeconds(0.1f);
			pointsToUse[0].transform.position=cor1;
			pointsToUse[0].GetComponent<Animation>().Play("Up-Down");
			Active=0;
			yield return new WaitForSeconds(0.2f);
			
			Kolo.active=true;
			Wait=Waitconst;
			WaitM.gameObject.active=true;
		}
		//выбор атак
		Muverand=Random.Range(0,Rune.Length);
		
		//предпоследняя атака
		if(Heall>=Heallconst)
		{
			DamLine.active=true;
			yield return new WaitForSeconds(1);
			for (var i = 0; i < pointsToUse.Length; i++)
			{
				if(pointsToUse [i].name=="T")tRune++;
				if(pointsToUse [i].name=="g")xRune++;
			}
		}
		else if(Muverand>1)
		{
			Kolo.active=true;
			yield return new WaitForSeconds(1);
			zRune=0;oRune=0;
			// Z and O are counted over every board point, and both counters are reset before
			// counting.
			for (var i = 0; i < Point.Length; i++)
			{
				if(Point[i].name=="Z")zRune++;
				if(Point[i].name=="O")oRune++;
			}
		}
		else
		{
			DamLine.active=true;
			yield return new WaitForSeconds(0.5f);
			for (var i = 0; i < pointsToUse.Length; i++)
			{
				if(pointsToUse [i].name=="T")tRune++;
				if(pointsToUse [i].name=="g")xRune++;
			}
		}
		
		//последняя атака
		
		if(Heall>=Heallconst)
		{
			// The two attack runes are compared by count, and a tie goes to index 1.
			if(tRune>xRune){WaitM.text=Rune[0];Muverand=0;}
			else {WaitM.text=Rune[1];Muverand=1;}
			tRune=0;xRune=0;
		}
		else if(Muverand>=2)
		{
			
			if(zRune+oRune>0)
			{
				// Ties favour index 3; index 2 is chosen only when O points outnumber Z points and
				// the enemy has a nonzero shield maximum.
				if(zRune>=oRune){WaitM.text=Rune[3];Muverand=3;}
				else if(Shieldconst==0){WaitM.text=Rune[3];Muverand=3;}
				else {WaitM.text=Rune[2];Muverand=2;}
				oRune=0;zRune=0;
			}
			else
			{
				// If no Z or O points exist, it falls back to choosing an attack rune from the
				// path counts.
				if(tRune>xRune){WaitM.text=Rune[0];Muverand=0;}
				else {WaitM.text=Rune[1];Muverand=1;}
				tRune=0;xRune=0;
			}

				
		}
		else
		{
			if(tRune>xRune){WaitM.text=Rune[0];Muverand=0;}
			else {WaitM.text=Rune[1];Muverand=1;}
			tRune=0;xRune=0;
		}

		
		if(ifbossEnd) BroadcastMessage("Boss");
		else
		{
			Game.EnemyNext();
			if (ifbossEnd2)BroadcastMessage("Boss");
		}
		// The chosen intent is shown on the Wait counter so the player can see the next move.
		WaitM.text=Rune[Muverand];
		Face.active=false;
		zone.active=false;
		
	}
	public void Select(bool S) 
	{
		// Dead enemies keep their selection flag, but the cube material still follows the request.
		if(!Die)sel=S;
		if(S) cube.sharedMaterial=mat2;
		else cube.sharedMaterial=mat1;
		
	}
	public IEnumerator DamH(int d) 
	{
		yield return new WaitForSeconds(0.3f);
		Cam.gameObject.GetComponent<Animation>().Play("Acion");
		// Damage goes to the shield first. For example, with Shield 2 and d 5, Shield becomes -3,
		// the shield effect shows -2, the damage effect shows -3, Heall loses 3, and then Shield
		// is clamped to 0.
		if(Shield==0)
		{
			DamEff.gameObject.active=true;
			DamEff.text="-"+d;
			Heall-=d;
		}
		else
		{
			ShEff.gameObject.active=true;
			ShEff.text="-"+d;
			Shield-=d;
			if(Shield<0)
			{
				ShEff.text="-"+(d+Shield);
				DamEff.gameObject.active=true;
				DamEff.text="-"+(-Shield);
				Heall+=Shield;
			}
		}
		
		// The death check runs before the shield clamp, so it sees health after any overflow.
		if(Heall<=0) DieEff();
		if(Shield<0) Shield=0;
		
	}
	
	public IEnumerator DamS(Vector2 d) 
	{
		yield return new WaitForSeconds(0.1f);
		Cam.gameObject.GetComponent<Animation>().Play("Acion");
		if(Shield>0)
		{
			ShEff.gameObject.active=true;
			ShEff.text="-"+d.x;
			// Shield damage beyond the current shield is dropped rather than carried into health;
			// health takes only d.y.
			Shield=(int)(Shield-d.x);
			if(Shield<0) Shield=0;
		}
		if(d.y>=1)
		{Heall=(int)(Heall-d.y);
			DamEff.gameObject.active=true;
			DamEff.text="-"+d.y;}
		
		// DieEff guards itself with Die, so repeated lethal hits trigger death handling only once.
		if(Heall<=0) DieEff();
		
	}
	
	public void DieEff () 
	{
		if(!Die)
		{
			Sprite.enabled=false;
			var prefOff=Random.Range(0,Point.Length);
			// Values 51 to 99 give a 49-in-100 chance of the weapon branch; there, only weapRand 1
			// spawns anything, namely Drop[1].
			var dropRand=Random.Range(0,100);
			// Предмет смерти
			if(dropRand>=51)
			{
				var weapRand=Random.Range(0,2);
				if(weapRand>=1)
				{var w=Instantiate(Drop[weapRand], Point[prefOff].transform.position, transform.rotation) as GameObject;
					// The spawned item is parented to the chosen point and registered on its Runs
					// component so the point carries it.
					Point[prefOff].GetComponent<Runs>().pref=w;
					Point[prefOff].GetComponent<Runs>().weap=true;
					w.transform.parent=Point[prefOff].transform;}
			}
			else
			{
				// Drops in the other branch are drawn from the whole array, but only indices 2 and
				// up spawn, so indices 0 and 1 mean no drop here.
				var addRand=Random.Range(0,Drop.Length);
				if(addRand>=2)
				{var p=Instantiate(Drop[addRand], Point[prefOff].transform.position, transform.rotation) as GameObject;
					Point[prefOff].GetComponent<Runs>().pref=p;
					Point[prefOff].GetComponent<Runs>().weap=true;
					p.transform.parent=Point[prefOff].transform;}
			}
			
			// Die is set after Dest starts, but within the same call, so the Show, Select and AI
			// guards see the enemy as dead from the next message on.
			StartCoroutine(Dest());
			Game.BroadcastMessage("ScoreAdd",Cost);
			Die=true;
		}
	}

	// Уничтожение врага и спавн руны
	public IEnumerator Dest () 
	{
		
		Instantiate(DieEf, transform.position, transform.rotation);
		yield return new WaitForSeconds(0.7f);
		var rune=Instantiate(DieRune, transform.position, DieRune.transform.rotation) as GameObject;
		Vector3 scale=rune.transform.localScale;
		// Flipping the Y scale mirrors the spawned rune vertically relative to the prefab.
		scale.y*=-1;
		rune.transform.localScale=scale;
		
		rune.GetComponent<Runs>().player=Game.player;
		// The rune joins the board under Game.PointS and is initialised with New before the enemy
		// object is destroyed.
		rune.transform.parent=Game.PointS.transform;
		rune.BroadcastMessage("New");
		
		
		Destroy (gameObject);
	}
	
	
	
}
