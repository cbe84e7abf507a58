using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	readonly Game game;
	readonly Player hero;

	public BattleTests()
	{
		Screen.width = 800;
		Screen.height = 480;
		UnityEngine.Random.seed = 3;
		game = Scenes.Battle();
		hero = game.player;
		Engine.Run(0.5f);
	}

	static GameObject At(int x, int y)
	{
		return Engine.objects.Single(o => o.active && o.GetComponent<Collider>() && Vector3.Distance(o.transform.position, new Vector3(x, y, 0)) < 0.01f);
	}

	static Enemy[] Enemies() { return GameObject.FindGameObjectsWithTag("enemy").Select(o => o.GetComponent<Enemy>()).ToArray(); }

	static void Runes(string runes, params (int, int)[] cells)
	{
		for (var i = 0; i < cells.Length; i++) At(cells[i].Item1, cells[i].Item2).BroadcastMessage("UpNew", runes.Substring(i, 1));
	}

	[Fact]
	public void BattleStartsWithEnemiesOnRunePoints()
	{
		Assert.Equal("on", game.Scr.GetComponent<Animation>().played);
		var enemies = Enemies();
		Assert.Equal(game.caunt, enemies.Length);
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
		Runes("TTT", (1, 2), (1, 1), (1, 0));
		var path = new[] { At(1, 2), At(1, 1), At(1, 0) };
		Program.Do("drag 0,2 1,2 1,1 1,0");
		Assert.Equal(new Vector3(1, 0, 0), hero.transform.position);
		Assert.Same(path[2], At(0, 2));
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
	public void ScoreAddShowsTheSum()
	{
		game.BroadcastMessage("ScoreAdd", 4);
		game.BroadcastMessage("ScoreAdd", 2);
		Assert.Equal("6", game.ScoreM.text);
	}
}
