// The example program: does Unity's part for one player on the stand-in. It builds the scene named on
// the command line (menu, Tutorial_Muve, or the battle), turns typed commands into touches, runs the
// frames that they take and prints what the scene shows. The tests drive the scenes through Do too.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	/// <summary>
	/// Last text shown per object, so Print reports an object only when that text changes.
	/// </summary>
	static readonly Dictionary<Object, string> shown = new Dictionary<Object, string>();
	/// <summary>
	/// Counts of Engine.Errors and Engine.Levels entries already printed; loaded also tells Main
	/// and Do whether a level load has been asked for since the last print.
	/// </summary>
	static int logged, loaded;

	public static void Main(string[] args)
	{
		var level = "battle";
		var boss = "Gnom";
		// --seed and --boss each take the argument after them; any other argument names the level,
		// and the last one wins.
		for (var i = 0; i < args.Length; i++)
			if (args[i] == "--seed") UnityEngine.Random.seed = int.Parse(args[++i]);
			else if (args[i] == "--boss") boss = args[++i];
			else level = args[i];
		Start(level, boss);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "") continue;
			Console.WriteLine("> " + line);
			// Bad numbers or an unknown word give FormatException, a missing argument gives
			// IndexOutOfRangeException, and an unknown name gives InvalidOperationException from
			// First in Where; each of these prints the usage and skips the print.
			try { Do(line); }
			catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("? tap NAME|X,Y  drag X,Y X,Y ...  hold X,Y SECONDS  wait SECONDS");
				continue;
			}
			// Read before Print, because Print moves loaded past this level.
			var next = Engine.Levels.Skip(loaded).FirstOrDefault();
			Print();
			// A load of any other level, such as the tutorial's Home, ends the program.
			if (next == "menu" || next == "Tutorial_Muve") Start(next, boss);
			else if (next != null) return;
		}
	}

	static void Start(string level, string boss)
	{
		Console.WriteLine("== " + level);
		Scenes.Build(level, boss);
		shown.Clear();
		logged = loaded = 0;
		Engine.Run(0.5f);
		Print();
	}

	/// <summary>
	/// "3,1" gives the point (3, 1, 0); any other text gives the position of the first active
	/// object with that name and a collider.
	/// </summary>
	static Vector3 Where(string at)
	{
		var xy = at.Split(',');
		if (xy.Length == 2) return new Vector3(int.Parse(xy[0]), int.Parse(xy[1]), 0);
		return Engine.objects.First(o => o.name == at && o.active && o.GetComponent<Collider>()).transform.position;
	}

	public static void Touch(Vector3 at, TouchPhase phase, float seconds)
	{
		var p = Camera.main.WorldToScreenPoint(at);
		Input.touches = phase == TouchPhase.Ended ? new Touch[0] : new[] { new Touch { position = new Vector2(p.x, p.y), phase = phase } };
		Engine.Frame();
		// A touch that is still down turns Stationary after its first frame, so later frames don't
		// see Began or Moved again.
		if (Input.touchCount > 0) Input.touches[0].phase = TouchPhase.Stationary;
		// The first frame counts toward the time: a tap runs no more frames, and each drag point
		// runs one more.
		Engine.Run(seconds - Engine.step);
	}

	// One typed command: touches, then the frames it takes (an enemy turn runs until the hero's turn).
	// A held finger lifts at the next command.
	public static void Do(string command)
	{
		var w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A finger left down by hold lifts first.
		if (Input.touchCount > 0) Touch(Vector3.zero, TouchPhase.Ended, 0);
		if (w[0] == "tap") Touch(Where(w[1]), TouchPhase.Began, Engine.step);
		else if (w[0] == "hold") Touch(Where(w[1]), TouchPhase.Began, float.Parse(w[2]));
		else if (w[0] == "drag")
			for (var i = 1; i < w.Length; i++) Touch(Where(w[i]), i == 1 ? TouchPhase.Began : TouchPhase.Moved, 2 * Engine.step);
		else if (w[0] == "wait") Engine.Run(float.Parse(w[1]));
		else throw new FormatException();
		if (w[0] == "hold") return;
		Input.touches = new Touch[0];
		Engine.Run(1);
		var hero = Scenes.hero;
		var t = 0;
		// Frames run until the hero has the turn, a level load is asked for, or 30000 frames pass;
		// with no hero, none run. If any ran, one more second lets the start of the hero's turn
		// play out.
		for (; hero && !hero.Turn && Engine.Levels.Count == loaded && t < 30000; t++) Engine.Frame();
		if (t > 0) Engine.Run(1);
	}

	static string Changed(Object o, string now)
	{
		// Null when o last showed the same text.
		if (shown.TryGetValue(o, out var was) && was == now) return null;
		shown[o] = now;
		return now;
	}

	static void Print()
	{
		var game = Scenes.game;
		if (game)
		{
			var cells = new Dictionary<(int, int), string>();
			// Board objects only: those with a collider at z 0, which leaves out the HUD at z -5.
			foreach (var o in Engine.objects.Where(o => o.active && o.GetComponent<Collider>() && o.transform.position.z == 0))
			{
				var at = ((int)Math.Round(o.transform.position.x), (int)Math.Round(o.transform.position.y));
				var r = o.GetComponent<Runs>();
				var e = o.GetComponent<Enemy>();
				// The rune letter, then * for a carried weapon, + for the selected material and !
				// for a Marker child, as in T*+.
				if (r) cells[at] = o.name + (r.weap ? "*" : "") + (r.cube.sharedMaterial == r.mat2 ? "+" : "") + (Engine.objects.Any(m => m.name.StartsWith("Marker") && m.transform.parent == o.transform) ? "!" : "");
				else if (e) cells[at] = o.name.Substring(0, 2) + e.Heall + "/" + e.Shield;
				else if (o.tag == "Player") cells[at] = "@";
			}
			Console.WriteLine("     " + string.Concat(Enumerable.Range(0, Scenes.W).Select(x => x.ToString().PadRight(7))));
			// Rows run from y H-1 at the top down to 0, with each cell padded to 7 characters.
			for (var y = Scenes.H - 1; y >= 0; y--)
				Console.WriteLine(y.ToString().PadLeft(3) + "  " + string.Concat(Enumerable.Range(0, Scenes.W).Select(x => (cells.TryGetValue((x, y), out var c) ? c : ".").PadRight(7))));
			var h = Scenes.hero;
			Console.WriteLine("hero: health " + h.Heall + "/" + h.Heallconst + ", shield " + h.Shield + "/" + h.Shieldconst + ", moves " + h.Active + "/" + h.Activeconst + (h.Turn ? ", your turn" : "")
				+ (h.weap ? ", weapon " + h.selslot.name : "") + (h.skill ? ", skill" : "") + "; slots: " + string.Join(" ", h.slot.Where(s => s.active).Select(s => s.GetComponent<weapon>())
				.Select(w => w.name + (w.Rune ? "(rune " + w.RuneS : "(-" + w.DamS + "/-" + w.DamH) + ", cost " + w.Active + ")")));
			foreach (var e in GameObject.FindGameObjectsWithTag("enemy").Select(o => o.GetComponent<Enemy>()))
				Console.WriteLine("  " + e.name + " at " + e.transform.position.x + "," + e.transform.position.y + ": health " + e.Heall + ", shield " + e.Shield + ", next " + e.WaitM.text);
		}
		var tut = Engine.objects.Select(o => o.GetComponent<Tutot>()).FirstOrDefault(t => t);
		if (tut && Changed(tut, tut.BOx.active + "" + tut.i) != null)
			Console.WriteLine(tut.BOx.active ? "box open, page " + tut.i : "box closed");
		foreach (var o in Engine.objects.Where(o => o.active && !o.GetComponent<Runs>()))
		{
			var t = o.GetComponent<TextMesh>();
			// This is a substring test, so besides those three names it also leaves out Sh and
			// Act.
			if (t && Changed(t, t.text) != null && t.text != "" && !"Health Shield Active".Contains(o.name)) Console.WriteLine("  " + o.transform.parent?.gameObject.name + "/" + o.name + ": " + t.text);
			var a = o.GetComponent<Animation>();
			if (a && a.played != null && Changed(a, a.played) != null) Console.WriteLine("  " + o.name + " plays " + a.played);
		}
		foreach (var l in Engine.Errors.Skip(logged)) Console.WriteLine("ERROR " + l);
		logged = Engine.Errors.Count();
		// Only the first new level is printed, and Main acts on that same level.
		foreach (var l in Engine.Levels.Skip(loaded).Take(1)) Console.WriteLine("loads level " + l);
		loaded = Engine.Levels.Count;
	}
}
