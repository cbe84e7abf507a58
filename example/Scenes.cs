// Does Unity's part in place of the scene files, which are not written: builds each scene of the game
// from the real classes of src/, with blank placeholders for art and sound. The tests use it too.
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// The board is 7 by 5; Battle leaves out the hero's cell (0, 2), so it makes 34 rune points.
	/// </summary>
	public const int W = 7, H = 5;
	/// <summary>
	/// Set by Battle only. Level clears both, so after the menu or the tutorial they are null,
	/// which Program checks.
	/// </summary>
	public static Game game;
	public static Player hero;

	/// <summary>
	/// The position is set before the parent, and the stub's parent setter moves nothing, so the
	/// object keeps the position given. When collider is true, a unit box is added.
	/// </summary>
	static GameObject Make(string name, Vector3 at, GameObject parent = null, string tag = "Untagged", bool collider = false)
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.position = at;
		if (parent != null) go.transform.parent = parent.transform;
		if (collider) go.AddComponent<BoxCollider>();
		return go;
	}

	/// <summary>
	/// A text child placed at its parent's position; when on is false, it starts hidden.
	/// </summary>
	static TextMesh Text(string name, GameObject parent, bool on = true)
	{
		var t = Make(name, parent.transform.position, parent).AddComponent<TextMesh>();
		t.gameObject.active = on;
		return t;
	}

	static GameObject Off(GameObject go)
	{
		go.active = false;
		return go;
	}

	/// <summary>
	/// The trigger starts inactive, so Physics skips it until a script switches it on. The method
	/// returns the component T that it added last.
	/// </summary>
	static T Trigger<T>(string name, GameObject parent, Vector3 size) where T : Component
	{
		var go = Make(name, parent.transform.position, parent, "DontColl");
		var c = go.AddComponent<BoxCollider>();
		c.isTrigger = true;
		c.size = size;
		go.active = false;
		return go.AddComponent<T>();
	}

	// Unity's start of a level: a new scene with its camera.
	static GameObject Level(Vector3 camera)
	{
		// Engine.Reset drops the old scene. game and hero are cleared too, since Program reads
		// them to tell a battle apart.
		Engine.Reset();
		game = null;
		hero = null;
		var cam = Make("Main Camera", camera, null, "MainCamera");
		// A size of 3.5 on the stub's 480-pixel screen gives 7/480, about 0.0146 world units per
		// pixel, so the view is 7 units tall and about 11.7 wide.
		cam.AddComponent<Camera>().orthographicSize = 3.5f;
		cam.AddComponent<Animation>();
		var scr = Make("Scr", Vector3.zero);
		scr.AddComponent<Animation>();
		return scr;
	}

	public static void Build(string level, string boss = "Gnom")
	{
		// Any other name, battle included, builds the battle.
		if (level == "menu") Menu();
		else if (level == "Tutorial_Muve") Tutorial();
		else Battle(boss);
	}

	public static Menu Menu()
	{
		var scr = Level(new Vector3(0, 0, -10));
		// Four buttons with colliders stand in one column at x 0, with Title on top at y 2.
		foreach (var (n, y) in new[] { ("Story", 1), ("Credit", 0), ("Tutorial", -1), ("Title", 2) }) Make(n, new Vector3(0, y, 0), null, "Untagged", true);
		var menu = Make("Menu", Vector3.zero).AddComponent<Menu>();
		menu.Scr = scr;
		return menu;
	}

	public static Tutot Tutorial()
	{
		var scr = Level(new Vector3(0, 0, -10));
		var tut = Make("Tutot", Vector3.zero).AddComponent<Tutot>();
		tut.Scr = scr;
		// Program does not rebuild Home, so leaving the tutorial ends the run.
		tut.next = "Home";
		tut.BOx = Off(Make("BOx", Vector3.zero));
		tut.list = Enumerable.Range(0, 4).Select(i => Off(Make("page" + i, Vector3.zero, tut.BOx))).ToArray();
		Make("next", new Vector3(2, -2, 0), null, "Untagged", true);
		Make("tut", new Vector3(-2, -2, 0), null, "Untagged", true);
		return tut;
	}

	static GameObject Point(Player player, Sprite[] look, Material[] mats)
	{
		// A rune cell with the tag Point and a unit collider; it shows mat1 until it is selected.
		var go = Make("T", Vector3.zero, null, "Point", true);
		go.AddComponent<Animation>();
		var r = go.AddComponent<Runs>();
		r.Sprite = go.AddComponent<SpriteRenderer>();
		r.cube = go.AddComponent<MeshRenderer>();
		r.cube.sharedMaterial = r.mat1 = mats[0];
		r.mat2 = mats[1];
		r.look = look;
		r.player = player;
		return go;
	}

	static GameObject Weapon(string name, Vector3 at, GameObject bar, int damS, int damH, int cost, GameObject rune)
	{
		// Only slots on the bar get a collider; drop templates have no bar and get none.
		var go = Make(name, at, bar, "weapon", bar != null);
		var w = go.AddComponent<weapon>();
		// The damage kind comes from the numbers: damS above 0 sets DamXF (Bow, 2/1), damS 0
		// without a rune sets DamTF (Axe, 0/3), and rune weapons (Staff, Wand) set neither.
		w.DamXF = damS > 0;
		w.DamTF = damS == 0 && rune == null;
		w.DamS = damS;
		w.DamH = damH;
		w.Active = cost;
		w.Rune = rune != null;
		w.Runepref = rune;
		w.RuneS = "T";
		w.Sorce = go.AddComponent<AudioSource>();
		w.clip = new AudioClip { name = "shot", length = 1 };
		// Select and damText start hidden; Sh and Hl sit under damText.
		w.Select = Off(Make("Select", go.transform.position, go));
		w.damText = Off(Make("damText", go.transform.position, go));
		w.Sh = Text("Sh", w.damText);
		w.Hl = Text("Hl", w.damText);
		w.Act = Text("Act", go);
		return go;
	}

	static GameObject Enemy(string name, int heall, int shield, int active, int cost, GameObject ef, GameObject rune, GameObject[] drop, Material[] mats)
	{
		// Built at the origin with the tag enemy and a unit collider, then returned through
		// Engine.Prefab.
		var go = Make(name, Vector3.zero, null, "enemy", true);
		var e = go.AddComponent<Enemy>();
		e.Heallconst = heall;
		e.Shieldconst = shield;
		e.Activeconst = active;
		e.Cost = cost;
		e.Rune = new[] { "T", "g", "O", "Z" };
		e.Sprite = go.AddComponent<SpriteRenderer>();
		e.cube = Make("cube", go.transform.position, go).AddComponent<MeshRenderer>();
		e.mat1 = mats[0];
		e.mat2 = mats[1];
		e.WaitM = Text("Rune", go, false);
		e.HeallM = Text("Health", go);
		e.ShieldM = Text("Shield", go);
		e.ActiveM = Text("Active", go);
		e.InterFPlayerH = Text("HealUp", go);
		e.InterFPlayerS = Text("ShieldUp", go);
		e.DamEff = Text("DamEff", go, false);
		e.ShEff = Text("ShEff", go, false);
		e.S_Eff = Text("S_Eff", go, false);
		e.H_Eff = Text("H_Eff", go, false);
		e.Banner = Text("Banner", go, false);
		// A 5-by-5 trigger. With the centre test in Holds, it takes board colliders whose centre
		// lies within 2.5 units in x and y, that is, cells up to 2 away.
		e.Kolo = Trigger<Poins>("Kolo", go, new Vector3(5, 5, 1)).gameObject;
		e.Kolo.GetComponent<Poins>().Enemy = e;
		e.zone = Off(Make("zone", go.transform.position, go));
		e.ScriptLine = Trigger<Seldam>("DamLine", go, Vector3.one);
		// A centre z of -0.5 with a z scale of -0.5 makes the box span local z from 0 to 0.5 along
		// its forward axis, starting at the enemy: Local gives -2l + 0.5, which must stay within
		// ±0.5.
		e.ScriptLine.GetComponent<BoxCollider>().center = new Vector3(0, 0, -0.5f);
		e.ScriptLine.Enemy = e;
		e.ScriptLine.tr = e.ScriptLine.transform;
		e.ScriptLine.tr.localScale = new Vector3(1, 1, -0.5f);
		e.DamLine = e.ScriptLine.gameObject;
		e.MuveLine = Off(Make("MuveLine", go.transform.position, go));
		e.ef = ef;
		e.DieEf = Engine.Prefab(Make("DieEf", Vector3.zero));
		// DieRune gets the rune-cell template made in Battle.
		e.DieRune = rune;
		e.Drop = drop;
		return Engine.Prefab(go);
	}

	public static Game Battle(string boss = "Gnom")
	{
		// At x 3 the camera is centred on columns 0 to 6; at y 1 it shows y from -2.5 to 4.5,
		// which covers rows 0 to 4 and the bar at y -1.
		var scr = Level(new Vector3(3, 1, -10));
		PlayerPrefs.SetInt("h", 10);
		PlayerPrefs.SetInt("s", 3);
		PlayerPrefs.SetInt("a", 6);
		PlayerPrefs.SetInt("Xint", 2);
		// The sprites come in T, g, Z, O order, matching the index string in Runs.UpNew.
		var look = "TgZO".Select(c => new Sprite { name = "" + c }).ToArray();
		var mats = new[] { new Material { name = "normal" }, new Material { name = "selected" } };

		game = Make("Game", Vector3.zero).AddComponent<Game>();
		game.Scr = scr;
		var hud = Make("HUD", new Vector3(0, 0, -5));
		game.waitText = Text("Wave", hud);
		game.roomText = Text("Room", hud);
		game.ScoreM = Text("Score", hud);
		game.InterFEnemyH = Text("EnemyHealthLoss", hud);
		game.InterFEnemyS = Text("EnemyShieldLoss", hud);
		game.formul = Text("Formula", hud);
		game.formul.gameObject.AddComponent<Animation>();
		game.ActiveM = Text("Moves", hud);
		game.Face = Off(Make("Face", Vector3.zero));
		game.SpriteFace = game.Face.AddComponent<SpriteRenderer>();
		game.TE = Off(Make("TE", Vector3.zero));
		game.TP = Off(Make("TP", Vector3.zero));
		game.caunt = 2;
		game.cauntRoom = 3;
		game.cauntSpawn = 1;
		game.wait = 1;
		game.spawnPref = Engine.Prefab(Make("Marker", Vector3.zero));
		game.Decor = Make("Decor", Vector3.zero);
		var d = game.Decor.AddComponent<decor>();
		d.pref = new[] { Engine.Prefab(Make("Rock", Vector3.zero)), Engine.Prefab(Make("Bush", Vector3.zero)) };
		// Decor stands at z 1, off the board and out of Program's z-0 print. Spwan picks Rock or
		// Bush at random for each place.
		d.place = new[] { new Vector3(-1, 4, 1), new Vector3(7, 0, 1) };
		d.Spwan();

		// The hero stands on (0, 2), the one cell that the point loop skips.
		var h = Make("Hero", new Vector3(0, 2, 0), null, "Player", true);
		hero = game.player = h.AddComponent<Player>();
		hero.Mode = hero.Turn = true;
		hero.Game = game;
		hero.Cam = GameObject.FindGameObjectWithTag("MainCamera");
		hero.HeallM = Text("Health", h);
		hero.ShieldM = Text("Shield", h);
		hero.ActiveM = game.ActiveM;
		hero.formul = game.formul;
		hero.InterFEnemyH = game.InterFEnemyH;
		hero.InterFEnemyS = game.InterFEnemyS;
		hero.Face = game.Face;
		hero.interPlayer = Off(Make("interPlayer", hud.transform.position, hud));
		hero.InterFPlayerH = Text("HeroHealUp", hero.interPlayer);
		hero.InterFPlayerS = Text("HeroShieldUp", hero.interPlayer);
		hero.DamEff = Text("DamEff", h, false);
		hero.ShEff = Text("ShEff", h, false);
		hero.S_Eff = Text("S_Eff", h, false);
		hero.H_Eff = Text("H_Eff", h, false);
		var kolo = Trigger<Poins>("Kolo", h, new Vector3(5, 5, 1));
		kolo.Pl = true;
		kolo.Player = hero;
		hero.Kolo = kolo.gameObject;
		hero.zone = Make("zone", h.transform.position, h);
		var ef = Make("Effect", Vector3.zero);
		ef.AddComponent<Effect>();
		hero.ef = Engine.Prefab(ef);

		var point = Engine.Prefab(Point(null, look, mats));
		game.PointS = Make("PointS", Vector3.zero).AddComponent<spawn>();
		hero.field = game.PointS.gameObject;
		for (var y = 0; y < H; y++)
			for (var x = 0; x < W; x++)
				if (x != 0 || y != 2)
				{
					var p = Point(hero, look, mats);
					p.transform.position = new Vector3(x, y, 0);
					p.transform.parent = game.PointS.transform;
				}
		// Spawn broadcasts New to PointS and its children, giving each point a random rune.
		game.PointS.Spawn();

		// The HUD's buttons stand nearer the camera than the board, out of every range.
		var bar = Make("Bar", new Vector3(0, -1, -5));
		// A 3-by-3 trigger template with NewRune, carried by the two rune weapons, Staff and Wand.
		var runeShot = Make("RuneShot", Vector3.zero);
		var rc = runeShot.AddComponent<BoxCollider>();
		rc.isTrigger = true;
		rc.size = new Vector3(3, 3, 1);
		runeShot.AddComponent<NewRune>();
		Engine.Prefab(runeShot);
		var at = bar.transform.position;
		// Two slots: Bow at the bar's position, world (0, -1, -5), and Staff one unit to its
		// right.
		hero.slot = new[] { Weapon("Bow", at, bar, 2, 1, 2, null), Weapon("Staff", at + new Vector3(1, 0, 0), bar, 0, 0, 2, runeShot) };
		var drop = new[] { Weapon("Axe", at, null, 0, 3, 3, null), Weapon("Bow", at, null, 2, 1, 2, null), Weapon("Wand", at, null, 0, 0, 2, runeShot) }.Select(Engine.Prefab).ToArray();
		// Skill sits at bar x 2 and EndTurn at x 6; every button shares the bar's z of -5.
		var sk = Make("Skill", at + new Vector3(2, 0, 0), bar, "skill", true).AddComponent<skillMuve>();
		sk.spriteR = sk.gameObject.AddComponent<SpriteRenderer>();
		sk.spriteR.color = new Color(1, 1, 1, 0.9f);
		sk.player = h;
		sk.cost = 2;
		sk.Sorce = sk.gameObject.AddComponent<AudioSource>();
		sk.clip = new AudioClip { name = "swap", length = 1 };
		hero.skillslot = new[] { sk.gameObject };
		Make("EndTurn", at + new Vector3(6, 0, 0), bar, "button", true).AddComponent<EndTurn>().Game = game;

		// Each tuple gives name, Heallconst, Shieldconst, Activeconst and Cost, in that order.
		game.enemyP = new[] { ("Goblin", 4, 0, 4, 10), ("Archer", 3, 1, 5, 12), ("Orc", 6, 2, 4, 15), ("Shaman", 4, 2, 5, 15) }
			.Select(k => Enemy(k.Item1, k.Item2, k.Item3, k.Item4, k.Item5, hero.ef, point, drop, mats)).ToArray();
		game.bossPref = Enemy(boss, 12, 4, 5, 50, hero.ef, point, drop, mats);
		var e = game.bossPref.GetComponent<Enemy>();
		// Plague and Velikan get their own script; any other name gets the Gnom script but keeps
		// its own name.
		if (boss == "Plague") game.bossPref.AddComponent<Plague>().Enemy = e;
		else if (boss == "Velikan") game.bossPref.AddComponent<Velikan>().Enemy = e;
		else game.bossPref.AddComponent<Gnom>().Enemy = e;
		e.ifbossEnd2 = boss == "Plague";
		e.ifbossStart = boss == "Velikan";
		// Exactly one of the three flags is true: End2 for Plague, Start for Velikan and End for
		// any other boss.
		e.ifbossEnd = !e.ifbossEnd2 && !e.ifbossStart;

		var aim = Make("Aim", Vector3.zero).AddComponent<GUITexture>().gameObject.AddComponent<AimingButton>();
		aim.AimTexture = new Texture2D { name = "aim" };
		aim.AimNot = new Texture2D { name = "aimNot" };
		aim.posx = aim.posy = 1;
		aim.wid = aim.heig = 8;
		var label = Make("Label", Vector3.zero).AddComponent<GUIText>();
		// 400, 240 is the middle of the stub's 800-by-480 screen.
		label.pixelOffset = new Vector2(400, 240);
		label.fontSize = 24;
		label.gameObject.AddComponent<GUItextreg>();
		var music = Make("Music", Vector3.zero).AddComponent<SoundPlay>();
		music.Sound = music.gameObject.AddComponent<AudioSource>();
		music.Clip = new[] { new AudioClip { name = "theme", length = 30 }, new AudioClip { name = "battle", length = 40 } };
		return game;
	}
}
