/*
 * Tests for the battle scene: each test builds a battle with Scenes.Battle, advances the stub
 * engine frame by frame with Engine.Run and drives input through Program.Do command strings or
 * Program.Touch. xUnit makes a new instance for every test, so the constructor's seed, screen size
 * and half-second warm-up apply to each test separately. The helpers find grid objects by position
 * and list enemies by tag. Rune letters are forced onto cells by broadcasting UpNew, so a path is
 * valid whatever layout the seed dealt. Most tests end with Engine.Errors empty, because the
 * engine logs exceptions thrown in messages and coroutines instead of letting them fail the test.
 */
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class BattleTests
{
	Game game;
	Player hero;

	public BattleTests()
	{
		// The screen size and seed are set before the scene is built so that every run gets the
		// same layout. Run(0.5f) is 25 frames of Engine.step 0.02, so scripts made in the first
		// frames have had Start.
		Screen.width = 800;
		Screen.height = 480;
		UnityEngine.Random.seed = 3;
		game = Scenes.Battle();
		hero = game.player;
		Engine.Run(0.5f);
	}

	static GameObject At(int x, int y)
	{
		// Single throws unless exactly one active object with a non-trigger collider lies within
		// 0.01 of the cell, so a test also fails if two solid objects end up on one cell. Trigger
		// colliders on the same spot are ignored.
		return Engine.objects.Single(o => o.active && o.GetComponent<Collider>() && !o.GetComponent<Collider>().isTrigger && Vector3.Distance(o.transform.position, new Vector3(x, y, 0)) < 0.01f);
	}

	/// <summary>
	/// FindGameObjectsWithTag only returns active objects, so dead or disabled enemies drop out of
	/// this list.
	/// </summary>
	static Enemy[] Enemies() { return GameObject.FindGameObjectsWithTag("enemy").Select(o => o.GetComponent<Enemy>()).ToArray(); }

	static void Runes(string runes, params (int, int)[] cells)
	{
		// Letter i of runes goes to cells[i], so "TTT" with three cells makes each of them a T.
		// Substring throws if runes is shorter than cells.
		for (var i = 0; i < cells.Length; i++) At(cells[i].Item1, cells[i].Item2).BroadcastMessage("UpNew", runes.Substring(i, 1));
	}

	[Fact]
	public void BattleStartsWithEnemiesOnRunePoints()
	{
		// The battle is rebuilt with seed 2, replacing the one the constructor made with seed 3,
		// and it needs its own Run to start.
		UnityEngine.Random.seed = 2;
		game = Scenes.Battle();
		Engine.Run(0.5f);
		Assert.Equal("on", game.Scr.GetComponent<Animation>().played);
		var enemies = Enemies();
		Assert.Equal(game.caunt, enemies.Length);
		// Of the W*H grid cells, one cell plus one cell per enemy do not carry the Point tag.
		Assert.Equal(Scenes.W * Scenes.H - 1 - enemies.Length, GameObject.FindGameObjectsWithTag("Point").Length);
		foreach (var e in enemies)
		{
			Assert.Same(game, e.Game);
			Assert.Same(game.PointS.transform, e.transform.parent);
			Assert.Same(game.InterFEnemyH, e.InterFEnemyH);
			Assert.Equal(e.Heallconst, e.Heall);
			Assert.Contains(e.WaitM.text, new[] { "T", "g" });
		}
		Assert.Equal("1", game.waitText.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HeroWalksAPathThatRenewsItsRunes()
	{
		// The runes are forced before dragging so that the path from the hero's cell (0,2) down to
		// (1,0) is valid.
		Runes("TTT", (1, 2), (1, 1), (1, 0));
		var path = new[] { At(1, 2), At(1, 1), At(1, 0) };
		Program.Do("drag 0,2 1,2 1,1 1,0");
		Assert.Equal(new Vector3(1, 0, 0), hero.transform.position);
		// The point object taken from the path's end is now found on (0,2), the cell the hero
		// left.
		Assert.Same(path[2], At(0, 2));
		// Active starts at 6 (PathIsCancelledByAFarPointOrTheHero asserts that value after nothing
		// was spent) and drops by one per step: 6 - 3 = 3.
		Assert.Equal(3, hero.Active);
		Assert.Contains(path, p => p.name != "T");
		Assert.Equal(3, game.Score);
		Assert.NotEmpty(hero.pointsToUse);
		Assert.All(hero.pointsToUse, p => Assert.Equal("Point", p.tag));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EndTurnButtonHandsTheTurnToTheEnemies()
	{
		Program.Touch(Engine.objects.Single(o => o.name == "EndTurn").transform.position, TouchPhase.Began, 0.1f);
		Assert.True(game.TE.active);
		Assert.False(hero.Turn);
		Assert.False(hero.zone.active);
	}

	[Fact]
	public void EnemiesActInTurnThenTheHeroPlaysAgain()
	{
		// Every cell is made T and every Muverand is set to 0 before ending the turn, which takes
		// out the randomness behind the expected 9 health and 0 shield.
		hero.Active = 4;
		game.PointS.BroadcastMessage("UpNew", "T");
		var enemies = Enemies();
		foreach (var e in enemies) e.Muverand = 0;
		var was = enemies.Select(e => e.transform.position).ToArray();
		Program.Do("tap EndTurn");
		Assert.Equal((9, 0), (hero.Heall, hero.Shield));
		Assert.True(hero.Turn && hero.zone.active);
		Assert.Equal(hero.Activeconst, hero.Active);
		Assert.All(enemies, e => Assert.Equal("muve", e.Banner.text));
		Assert.All(enemies, e => Assert.DoesNotContain(e.transform.position, was));
		Assert.Equal(0, game.Turn);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void UsingEveryMoveEndsTheTurn()
	{
		// With Active at 1, this one-step drag spends the last move. The assertions check that the
		// enemies moved and that Active was reset.
		hero.Active = 1;
		Program.Do("drag 0,2 1,2");
		Assert.All(Enemies(), e => Assert.Equal("muve", e.Banner.text));
		Assert.Equal(hero.Activeconst, hero.Active);
	}

	[Fact]
	public void EnemyTurnGoesOnPastAnEnemyDyingAsItStarts()
	{
		// No frames run between the fatal damage and ending the turn, so the death is still
		// playing out when the enemy turn begins.
		Enemies()[0].BroadcastMessage("DamH", 99);
		Program.Do("tap EndTurn");
		Assert.True(hero.Turn);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EnemyWhoseLineIsBlockedMovesInItsRange()
	{
		var archer = Archer();
		archer.Activeconst = 4;
		// Each tuple moves the object to (x, y) and moves the object that stood there to the
		// object's old place, so every cell keeps one solid object and At stays unambiguous. The
		// hero goes to (0,0), the archer from (4,2) to (2,2), and the enemy from (2,4) to (1,1).
		foreach (var (o, x, y) in new[] { (hero.gameObject, 0, 0), (archer.gameObject, 2, 2), (At(2, 4), 1, 1) })
		{
			var p = At(x, y);
			p.transform.position = o.transform.position;
			o.transform.position = Cell(x, y);
		}
		Program.Do("tap EndTurn");
		Assert.NotEqual(Cell(2, 2), archer.transform.position);
		Assert.True(hero.Turn);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FullEnemyPicksTheRuneMostOnItsLine()
	{
		// Every cell becomes T, so the rune on an enemy's line is always T, and Muverand 3 is the
		// value under test.
		game.PointS.BroadcastMessage("UpNew", "T");
		foreach (var e in Enemies()) e.Muverand = 3;
		Program.Do("tap EndTurn");
		Assert.All(Enemies(), e => Assert.Equal("T", e.WaitM.text));
	}

	[Fact]
	public void ScoreAddShowsTheSum()
	{
		// 4 + 2 gives the displayed "6".
		game.BroadcastMessage("ScoreAdd", 4);
		game.BroadcastMessage("ScoreAdd", 2);
		Assert.Equal("6", game.ScoreM.text);
	}

	static Vector3 Cell(int x, int y) { return new Vector3(x, y, 0); }

	// A finger over the cells, not lifted.
	static void Drag(params (int, int)[] cells)
	{
		// Each cell is a Moved touch that lasts two steps (0.04 s). Nothing ends the touch, so
		// tests can read the preview before calling Lift.
		foreach (var c in cells) Program.Touch(Cell(c.Item1, c.Item2), TouchPhase.Moved, 2 * Engine.step);
	}

	static void Lift(float seconds)
	{
		Program.Touch(Vector3.zero, TouchPhase.Ended, 0);
		Engine.Run(seconds);
	}

	/// <summary>
	/// In the seed-3 layout the archer stands on (4,2).
	/// </summary>
	static Enemy Archer() { return At(4, 2).GetComponent<Enemy>(); }

	static void Kill(params Enemy[] enemies)
	{
		// 99 damage is applied, then 50 frames run so the deaths can finish.
		foreach (var e in enemies) e.BroadcastMessage("DamH", 99);
		Engine.Run(1);
	}

	[Fact]
	public void TRunAttackDealsWhatItsPreviewShows()
	{
		// The drag ends on the archer's cell (4,2). The preview is read before Lift, and the
		// damage after a second has run.
		Runes("TTT", (1, 2), (2, 2), (3, 2));
		Drag((0, 2), (1, 2), (2, 2), (3, 2), (4, 2));
		Assert.Equal(("-2", "-1"), (game.InterFEnemyH.text, game.InterFEnemyS.text));
		Lift(0);
		Assert.Contains(Engine.objects, o => o.GetComponent<Effect>() && o.GetComponent<Effect>().enemy == Archer().gameObject);
		Engine.Run(1);
		// The archer goes from the previewed damage to 1 health and 0 shield, and the hero stays
		// on (0,2) because this path was an attack.
		Assert.Equal((1, 0), (Archer().Heall, Archer().Shield));
		Assert.Equal(("-2", "-1"), (Archer().DamEff.text, Archer().ShEff.text));
		Assert.Equal(Cell(0, 2), hero.transform.position);
		Assert.Equal(6, game.Score);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SwordRunSplitsIntoShieldAndHealth()
	{
		Runes("gggg", (1, 2), (2, 2), (3, 2), (3, 1));
		Drag((0, 2), (1, 2), (2, 2), (3, 2));
		// The archer's cell is entered in a separate Drag call, after the run, with the finger
		// still down.
		Drag((4, 2));
		Assert.Equal(new Vector2(2, 1), hero.X);
		Assert.Equal(("-1", "-1"), (game.InterFEnemyH.text, game.InterFEnemyS.text));
		Lift(1);
		Assert.Equal((2, 0), (Archer().Heall, Archer().Shield));
		Runes("gggg", (1, 2), (2, 2), (3, 2), (3, 1));
		hero.Active = 6;
		Program.Do("drag 0,2 1,2 2,2 3,2 3,1 4,2");
		Assert.Equal(new Vector2(2, 2), hero.X);
		// Archer() is null once the object at (4,2) has no Enemy component.
		Assert.True(Archer() == null);
	}

	[Fact]
	public void HealAndShieldRunsRiseUpToTheMaximum()
	{
		hero.Heall = 5;
		hero.Shield = 2;
		Runes("ZZZ", (1, 2), (1, 3), (1, 4));
		Program.Do("drag 0,2 1,2 1,3 1,4");
		// The hero goes from 5 to 8 health after three Z runes.
		Assert.Equal((8, "+3"), (hero.Heall, hero.H_Eff.text));
		Runes("OOO", (0, 4), (0, 3), (0, 2));
		hero.Active = 6;
		Program.Do("drag 1,4 0,4 0,3 0,2");
		// Shield 2 plus three O runes shows only "+1" and ends at 3, so the rise stops at the
		// maximum.
		Assert.Equal((3, "+1"), (hero.Shield, hero.S_Eff.text));
		// The expected 12 is two runs of three runes at 2 points each.
		Assert.Equal(2 * 3 + 2 * 3, game.Score);
	}

	[Fact]
	public void PathIsCancelledByAFarPointOrTheHero()
	{
		// (1,2) to (3,2) skips a cell, so the path is dropped and the highlight leaves both
		// points.
		Drag((0, 2), (1, 2), (3, 2));
		Assert.Empty(hero.points);
		Assert.All(new[] { At(1, 2), At(3, 2) }, p => Assert.NotSame(p.GetComponent<Runs>().mat2, p.GetComponent<Runs>().cube.sharedMaterial));
		Lift(1);
		// This path comes back to the hero's cell (0,2), which also cancels it.
		Drag((0, 2), (1, 2), (1, 1), (0, 2));
		Assert.Empty(hero.points);
		Lift(1);
		Assert.Equal(Cell(0, 2), hero.transform.position);
		// Neither cancelled path moved the hero or spent any of the 6 moves.
		Assert.Equal(6, hero.Active);
	}

	[Fact]
	public void HeldEnemyShowsItsLineThenItsPoints()
	{
		// A held touch on the enemy at (2,4) shows its DamLine at once. Cell (1,3) still has mat1
		// at 0.5 s, has mat2 by 1.1 s, and is back to mat1 after the finger lifts.
		Program.Touch(Cell(2, 4), TouchPhase.Began, Engine.step);
		Assert.True(At(2, 4).GetComponent<Enemy>().DamLine.active);
		Engine.Run(0.5f);
		var line = At(1, 3).GetComponent<Runs>();
		Assert.Same(line.mat1, line.cube.sharedMaterial);
		Engine.Run(0.6f);
		Assert.Same(line.mat2, line.cube.sharedMaterial);
		Lift(0.1f);
		Assert.Same(line.mat1, line.cube.sharedMaterial);
	}

	[Fact]
	public void EnemiesComeInWavesAfterAMarker()
	{
		// With every enemy dead and cauntSpawn 2, three EndTurns bring one enemy, then a
		// Marker(Clone) under a Point, then an enemy standing where the marker was.
		game.cauntSpawn = 2;
		Kill(Enemies());
		Program.Do("tap EndTurn");
		Assert.Single(Enemies());
		Assert.Equal("1", game.waitText.text);
		Program.Do("tap EndTurn");
		var marker = Engine.objects.Single(o => o.name == "Marker(Clone)");
		var at = marker.transform.position;
		Assert.Equal("Point", marker.transform.parent.tag);
		// Every entry in game.Point is still a live object.
		Assert.All(game.Point, p => Assert.True(p));
		Program.Do("tap EndTurn");
		Assert.Contains(at, Enemies().Select(e => e.transform.position));
		Assert.Equal("-", game.waitText.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EnemyDiesIntoANewRune()
	{
		var archer = Archer();
		// The shield damage comes as a Vector2 and the health damage as an int.
		archer.BroadcastMessage("DamS", new Vector2(1, 0));
		Engine.Run(0.2f);
		Assert.Equal((3, 0), (archer.Heall, archer.Shield));
		Assert.Equal("Acion", hero.Cam.GetComponent<Animation>().played);
		archer.BroadcastMessage("DamH", 3);
		Engine.Run(0.4f);
		// Score was 0 before this death, so after it the score equals the archer's Cost.
		Assert.Equal(archer.Cost, game.Score);
		Assert.False(archer.Sprite.enabled);
		// At 0.4 s the sprite is hidden. By 1.1 s the archer is gone and a rune owned by the hero
		// fills its cell.
		Engine.Run(0.7f);
		Assert.True(archer == null);
		var rune = At(4, 2).GetComponent<Runs>();
		Assert.Same(hero, rune.player);
		Assert.Same(game.PointS.transform, rune.transform.parent);
		Assert.Contains(rune.name, new[] { "T", "g", "Z", "O" });
		// Every Point rune that holds an item must be the parent of that item.
		Assert.All(GameObject.FindGameObjectsWithTag("Point").Select(p => p.GetComponent<Runs>()).Where(r => r.weap), r => Assert.Same(r.transform, r.pref.transform.parent));
	}

	[Fact]
	public void HeroDiesAndGoesHomeWithItsXp()
	{
		// The hero ends at 10 health and 2 shield. After the death plays out, the 10 points of
		// score are saved as xp and "Home" is the single level requested.
		game.ScoreAdd(10);
		hero.BroadcastMessage("DamS", new Vector2(1, 0));
		hero.BroadcastMessage("DamH", 12);
		Engine.Run(0.2f);
		Assert.Equal((10, 2), (hero.Heall, hero.Shield));
		Engine.Run(1);
		Assert.Equal("Screen", game.Scr.GetComponent<Animation>().played);
		Assert.Equal(10, PlayerPrefs.GetInt("xp"));
		Assert.Equal("Home", Engine.Levels.Single());
	}

	[Fact]
	public void ClearedRoomsLeadToTheBossAndTheLevelEnd()
	{
		// The old decor is captured first so the test can check it was destroyed when the next
		// room was built.
		var decor = GameObject.FindGameObjectsWithTag("decor");
		game.cauntSpawn = 0;
		Kill(Enemies());
		Program.Do("tap EndTurn");
		Assert.Equal((1, "1"), (game.Room, game.roomText.text));
		Assert.Equal(3, Enemies().Length);
		Assert.All(decor, d => Assert.True(d == null));
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("decor").Length);
		// Room is set to 4, so the next cleared room starts the boss room.
		game.Room = 4;
		Kill(Enemies());
		Program.Do("tap EndTurn");
		Assert.True(game.boss);
		Assert.Equal(game.cauntRoom, Enemies().Length);
		Assert.Single(Enemies(), e => e.GetComponent<Gnom>());
		Assert.All(Enemies(), e => Assert.Contains(e.name, new[] { "Shaman(Clone)", "Gnom(Clone)" }));
		Kill(Enemies());
		// With End set, the next cleared room finishes the level: Gamelvl becomes 1 and half the
		// score is saved as xp.
		game.End = true;
		Program.Do("tap EndTurn");
		Assert.Equal(1, PlayerPrefs.GetInt("Gamelvl"));
		Assert.Equal(game.Score / 2, PlayerPrefs.GetInt("xp"));
		Assert.Equal("credit", Engine.Levels.Single());
	}

	// Room 5 with the boss alone; its runes all O, so that its own attack misses.
	Enemy Boss()
	{
		Kill(Enemies());
		game.cauntSpawn = 0;
		game.Room = 4;
		Program.Do("tap EndTurn");
		// Only the enemy carrying one of the three boss flags is kept.
		Kill(Enemies().Where(e => !e.ifbossEnd && !e.ifbossEnd2 && !e.ifbossStart).ToArray());
		game.PointS.BroadcastMessage("UpNew", "O");
		// The log is cleared so that later checks see only what follows.
		Engine.Log.Clear();
		return Enemies().Single();
	}

	[Fact]
	public void GnomActsTwiceATurn()
	{
		Boss();
		Program.Do("tap EndTurn");
		// Counts the warning entries the Gnom logs. Two are expected for its two actions in one
		// turn.
		Assert.Equal(2, Engine.Log.Count(l => l == "Warning: 777"));
		Assert.True(hero.Turn);
	}

	[Theory]
	[InlineData("Plague")]
	[InlineData("Velikan")]
	public void BossesHaveTheirOwnStroke(string kind)
	{
		// The Battle call's return value is not used here, so the new game is read from
		// Scenes.game.
		Scenes.Battle(kind);
		game = Scenes.game;
		hero = game.player;
		Engine.Run(0.5f);
		var boss = Boss();
		boss.Muverand = 0;
		Program.Do("tap EndTurn");
		// This counts the Point cells that are no longer O after the boss's turn.
		var renewed = GameObject.FindGameObjectsWithTag("Point").Count(p => p.name != "O");
		if (kind == "Plague") Assert.Equal((9, 3), (hero.Heall, hero.Shield));
		else Assert.True(renewed > boss.Activeconst && hero.Cam.GetComponent<Animation>().played == "Acion" && hero.Heall == 10);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WeaponSlotFiresAtAnEnemyOrTurnsRunes()
	{
		var bow = hero.slot[0].GetComponent<weapon>();
		// A second tap deselects the Bow. Later, tapping the hero's own cell (0,2) also cancels
		// it.
		Program.Do("tap Bow");
		Program.Do("tap Bow");
		Assert.False(hero.weap || bow.Select.active);
		Program.Do("tap Bow");
		Program.Do("tap 0,2");
		Assert.False(hero.weap || bow.Select.active);
		Program.Do("tap Bow");
		Assert.True(bow.Select.active && bow.damText.active);
		Assert.Equal(("-2", "-1", "-2"), (bow.Sh.text, bow.Hl.text, bow.Act.text));
		Program.Do("tap 4,2");
		// Firing the bow leaves the archer at 2 health and 0 shield and takes 2 moves: 6 - 2 = 4.
		Assert.Equal((2, 0), (Archer().Heall, Archer().Shield));
		Assert.False(bow.gameObject.active || bow.Select.active);
		Assert.Equal(4, hero.Active);
		Program.Do("tap Staff");
		Assert.False(hero.slot[1].GetComponent<weapon>().damText.active);
		Program.Do("tap 3,0");
		// Tapping (3,0) with the Staff turns the two-by-three block x 2..4, y 0..1 into T runes.
		Assert.All(new[] { At(2, 0), At(3, 0), At(4, 0), At(2, 1), At(3, 1), At(4, 1) }, p => Assert.Equal("T", p.name));
		Assert.DoesNotContain(Engine.objects, o => o.GetComponent<NewRune>());
		Assert.Equal(2, hero.Active);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PathOverAnItemRefillsAUsedSlot()
	{
		Program.Do("tap Bow");
		// Firing the bow empties slot 0, so the item placed on (1,2) has an empty slot to refill.
		Program.Do("tap 4,2");
		var point = At(1, 2).GetComponent<Runs>();
		var item = Archer().Drop[2];
		// The item is instantiated onto point (1,2) by hand, as a dropped item would be.
		point.pref = (GameObject)Object.Instantiate(item, point.transform.position, point.transform.rotation);
		point.weap = true;
		Program.Do("drag 0,2 1,2");
		var slot = hero.slot[0].GetComponent<weapon>();
		Assert.True(slot.gameObject.active && slot.Rune);
		Assert.Same(item.GetComponent<weapon>().Runepref, slot.Runepref);
		Assert.False(point.weap || point.pref);
	}

	[Fact]
	public void SkillSwapsTheHeroWithATarget()
	{
		var skill = hero.skillslot[0].GetComponent<skillMuve>();
		Program.Do("tap Skill");
		// The first tap gives alpha 1 with a cost of 2, and the second tap gives alpha 0.9.
		Assert.Equal((1f, 2), (skill.spriteR.color.a, hero.skillCost));
		Program.Do("tap Skill");
		Assert.Equal(0.9f, skill.spriteR.color.a);
		Program.Do("tap Skill");
		var archer = Archer();
		Program.Do("tap 4,2");
		Assert.Equal((Cell(4, 2), Cell(0, 2)), (hero.transform.position, archer.transform.position));
		// The swap costs skillCost 2 (6 - 2 = 4), plays the sound once and clears the hero's skill
		// flag.
		Assert.Equal((4, 1, false), (hero.Active, skill.Sorce.plays, hero.skill));
		Assert.Equal(0.9f, skill.spriteR.color.a);
	}
}
