/*
 * Runs a turn-based loop of rooms. Start plays the screen animation, gathers enemies and spawn
 * points by tag and spawns the first wave. EnamyTurn spawns queued enemies after a countdown, then
 * gives the turn to enemy[0] through an "AI" message or starts the player turn. EnemyNext walks
 * the enemy array by the Turn index, then resets it and calls PlayerTurn. When no enemies are
 * alive or queued, NewRoom moves to the next room and resizes the wave, and a boss wave comes at
 * room 5; clearing the boss wave saves progress and loads another scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Game : MonoBehaviour {
	//Player
	public Player player;
	
	public GameObject[] enemy;
	public GameObject[] Point;
	public GameObject Decor;
	public GameObject Scr;
	public spawn PointS;
	public GameObject[] enemyP; //Что спавнят
	public int Turn=0; // Кто ходит
	public int caunt;
	public int Room=0;
	public int cauntSpawn = 0;
	public int cauntRoom = 3;
	public GameObject spawnPref;
	public GameObject spawnPoint;
	public bool once = false;
	public GameObject TE;
	public GameObject TP;
	
	public bool End = false;
	
	
	public int spawnP =0;
	
	public int cauntNeed;
	//Wait
	public int waittoSpawn = 0;
	public int wait= 0;
	public TextMesh waitText;
	
	//RoomS
	public TextMesh roomText;
	
	//Score
	public TextMesh ScoreM;
	public int Score =0;
	
	//Inter
	public TextMesh InterFEnemyH;
	public TextMesh InterFEnemyS;
	public TextMesh formul;
	
	
	public SpriteRenderer SpriteFace;
	public GameObject Face;
	
	//Actions
	public TextMesh ActiveM;
	
	//Boss
	
	public bool boss=false;
	public GameObject bossPref;
	public void Start () {
		Scr.GetComponent<Animation>().Play("on");
		enemy = GameObject.FindGameObjectsWithTag("enemy");
		Point = GameObject.FindGameObjectsWithTag("Point");
		StartCoroutine( SpawnEnemy());
	}
 
public IEnumerator EnamyTurn() {
		enemy = GameObject.FindGameObjectsWithTag("enemy");
		
if(enemy.Length > 0)TE.active = true;
	if (enemy.Length < caunt ) {
		//Spawn Enemy
		if(waittoSpawn == 0){ //Spawn Check
			if (cauntSpawn > 0) {
				var r = Random.Range(0,enemyP.Length);
				var en = (GameObject)Instantiate (enemyP[r], Point[spawnP].transform.position, transform.rotation);
				en.GetComponent<Enemy>().Game = gameObject.GetComponent<Game>();
				en.transform.parent = PointS.transform;
				Destroy(Point[spawnP]);
				waittoSpawn = wait;
				cauntSpawn --;
				waitText.text = "" + cauntSpawn;
				if(cauntSpawn==0)waitText.text = "-";
			}
		}else{
			waittoSpawn --;
			// With wait 2, a spawn sets the countdown to 2, the next two calls count it to 0 and
			// place the spawnPref marker, and the call after that spawns the enemy.
			if(waittoSpawn == 0 && cauntSpawn > 0){
				Point = GameObject.FindGameObjectsWithTag("Point");
				spawnP = Random.Range(0,Point.Length);
				var p = (GameObject)Instantiate (spawnPref , Point[spawnP].transform.position, transform.rotation);
				p.transform.parent = Point[spawnP].transform;
			}
		}
		// once stops NewRoom from starting twice before NewRoom clears it again at its end.
		if(enemy.Length == 0 && cauntSpawn == 0 && !once) {
			StartCoroutine(NewRoom()); 
			once = true;}
		}
player.Turn = false;
	player.zone.active = false;
	// EnemyNext advances from index Turn, so Turn must be 0 here when enemy[0] gets the "AI"
	// message after the one-second pause.
	if(enemy.Length > 0) if(enemy[0] == null)StartCoroutine(PlayerTurn());else{yield return new WaitForSeconds(1);TE.active =false;if(enemy[0] == null)EnemyNext(); else enemy[0].BroadcastMessage("AI");}else StartCoroutine(PlayerTurn());
	

	

}
public void EnemyNext () {
	Turn ++;
	// Null entries are skipped by recursion; with 3 enemies and enemy[1] null, Turn 1 passes on to
	// Turn 2, and the next call reaches 3 and hands over to the player.
	if(Turn <= enemy.Length -1) if(enemy[Turn] == null )EnemyNext (); else enemy[Turn].BroadcastMessage("AI");
	
	else{ 
	Turn = 0;
	StartCoroutine( PlayerTurn()); }
}

public IEnumerator PlayerTurn() {
	TP.active = true;
	player.TurnUp();
	player.Turn = true;
	// Each player turn restores the player's actions to Activeconst.
	player.Active = player.Activeconst;
	player.zone.active = true;
	
	yield return new WaitForSeconds(1);
	TP.active = false;
}

public void FixedUpdate () {
	
}
public IEnumerator SpawnEnemy() {
	
if(!boss){
	waitText.text = "" +cauntSpawn;
	for (var i = 0; i < caunt; i++) {
		var a= Random.Range(0,Point.Length);
		var r = Random.Range(0,enemyP.Length);
		var en =(GameObject)Instantiate (enemyP[r], Point[a].transform.position, transform.rotation);
		en.GetComponent<Enemy>().Game = gameObject.GetComponent<Game>();
		en.transform.parent = PointS.transform;
		// Destroy is deferred, so the point is deactivated first to drop it from the tag search
		// that follows, which keeps later picks off used points.
		Point[a].active = false;Destroy(Point[a]);
		Point = GameObject.FindGameObjectsWithTag("Point");
		enemy = GameObject.FindGameObjectsWithTag("enemy");
	}
		// The short wait lets pending destroys finish before both lists are read again.
		yield return new WaitForSeconds(0.1f);
		Point = GameObject.FindGameObjectsWithTag("Point");
		enemy = GameObject.FindGameObjectsWithTag("enemy");

}else{
	waitText.text = "" +cauntSpawn;
	for (var i = 0; i < cauntRoom-1; i++) {
		var a= Random.Range(0,Point.Length);
		// The boss wave uses only enemyP entries from index 3 up: cauntRoom-1 regular enemies plus
		// one bossPref.
		var r = Random.Range(3,enemyP.Length);
		var en = (GameObject)Instantiate (enemyP[r], Point[a].transform.position, transform.rotation);
		en.GetComponent<Enemy>().Game = gameObject.GetComponent<Game>();
		en.transform.parent = PointS.transform;
		Point[a].active = false;Destroy(Point[a]);
		Point = GameObject.FindGameObjectsWithTag("Point");
		enemy = GameObject.FindGameObjectsWithTag("enemy");
	}
	var b= Random.Range(0,Point.Length);
	var enB = (GameObject)Instantiate (bossPref, Point[b].transform.position, transform.rotation);
	enB.GetComponent<Enemy>().Game = gameObject.GetComponent<Game>();
	enB.transform.parent = PointS.transform;
	Destroy(Point[b]);
		yield return new WaitForSeconds(0.1f);
		Point = GameObject.FindGameObjectsWithTag("Point");
		enemy = GameObject.FindGameObjectsWithTag("enemy");
}
}
 public void ScoreAdd (int s){
	Score +=s;
	ScoreM.text = "" + Score;
}

public IEnumerator NewRoom () {

Scr.GetComponent<Animation>().Play("Screen");
yield return new WaitForSeconds(0.4f);
if(boss){

	var q = PlayerPrefs.GetInt("Gamelvl");
	q++;
	
	PlayerPrefs.SetInt("Gamelvl", q);
	// xp is overwritten with half the score, using integer division (15 gives 7).
	PlayerPrefs.SetInt("xp", Score/2);
	if(End)Application.LoadLevel("credit"); else Application.LoadLevel("Home");
	
}else{	
	
	Room ++;
	roomText.text = "" + Room;

	PointS.BroadcastMessage("Spawn");
	// This check comes before the cauntRoom checks, so room 5 always brings the boss wave.
	if (Room == 5) {
		boss = true;
		StartCoroutine(SpawnEnemy());
	} else if(Room < cauntRoom){	
		//Spawn Wave
		caunt++;
		cauntSpawn = 0;
		StartCoroutine( SpawnEnemy());
	}else{
		//SpawnArray
		caunt = cauntRoom;
		// With cauntRoom 3, room 3 queues 0 enemies and room 4 queues 1.
		cauntSpawn = Room -cauntRoom;
		StartCoroutine( SpawnEnemy());
	}
	var Decors = GameObject.FindGameObjectsWithTag("decor");
	for(var i =0; i < Decors.Length; i++){
		Destroy(Decors[i]);
	}
	Decor.BroadcastMessage("Spwan");
	// This reset lets the next cleared room start NewRoom again.
	once = false;
	
}
}
}
