/*
 * Exercises menu, tutorial, music and HUD behaviour: each test builds a scene with Scenes, drives
 * it with Program taps, holds or raw touches and Engine frames, then checks animations, active
 * objects, loaded levels and errors. The constructor resets the static screen size and random seed
 * before every test, and parallel runs are off because tests share this static state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScreenTests
{
	public ScreenTests()
	{
		Screen.width = 800;
		Screen.height = 480;
		UnityEngine.Random.seed = 1;
	}

	/// <summary>
	/// Single throws when no object, or more than one, has the name, so a duplicate fails the
	/// lookup.
	/// </summary>
	static GameObject Find(string name) { return Engine.objects.Single(o => o.name == name); }

	[Fact]
	public void MenuTouchFadesThenLoadsItsLevel()
	{
		var menu = Scenes.Menu();
		Engine.Frame();
		Assert.Equal("on", menu.Scr.GetComponent<Animation>().played);
		Program.Do("tap Title");
		Assert.Empty(Engine.Levels);
		// The touch on Credit, not the Title tap, starts the fade, yet no level loads until time
		// runs.
		Program.Touch(Find("Credit").transform.position, TouchPhase.Began, 0.38f);
		Assert.Equal("Screen", menu.Scr.GetComponent<Animation>().played);
		Assert.Empty(Engine.Levels);
		Engine.Run(0.04f);
		// Distinct allows repeated load requests, but all must name credit.
		Assert.Equal("credit", Engine.Levels.Distinct().Single());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TutorialPagesOpenTurnAndClose()
	{
		var tut = Scenes.Tutorial();
		Program.Do("tap tut");
		Assert.True(tut.BOx.active && tut.list[0].active);
		Program.Do("hold next 0.5");
		Assert.Equal(1, tut.i);
		Assert.True(tut.list[1].active && !tut.list[0].active);
		Program.Do("tap next");
		Program.Do("tap next");
		Assert.True(tut.BOx.active && tut.list[3].active);
		Program.Do("tap next");
		Assert.False(tut.BOx.active);
		Assert.Equal(0, tut.i);
		Program.Do("tap tut");
		Program.Do("tap next");
		Program.Do("tap tut");
		Assert.False(tut.BOx.active || tut.list[1].active);
		Assert.Equal(0, tut.i);
		// With t cleared, next leaves for Home instead of turning a page.
		tut.t = false;
		Program.Do("tap next");
		Assert.Equal("Screen", tut.Scr.GetComponent<Animation>().played);
		Assert.Equal("Home", Engine.Levels.Single());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MusicPlaysAnotherClipWhenOneEnds()
	{
		Scenes.Battle();
		var music = Find("Music").GetComponent<SoundPlay>();
		Engine.Frame();
		Assert.Equal(1, music.Sound.plays);
		// Running just past the clip length lets the first clip end so a second play starts.
		Engine.Run(music.Sound.clip.length + 0.05f);
		Assert.Equal(2, music.Sound.plays);
		Assert.Contains(music.Sound.clip, music.Clip);
	}

	[Fact]
	public void HudScalesToTheScreenAndAnswersTouches()
	{
		// Twice the 800x480 base size, so the expected offsets below are doubled.
		Screen.width = 1600;
		Screen.height = 960;
		Scenes.Battle();
		Engine.Frame();
		var label = Find("Label").GetComponent<GUIText>();
		Assert.Equal(new Vector2(800, 480), label.pixelOffset);
		Assert.Equal(48, label.fontSize);
		var aim = Find("Aim").GetComponent<GUITexture>();
		Assert.Equal(new Rect(800, 480, 200, 120), aim.pixelInset);
		Input.touches = new[] { new Touch { position = new Vector2(850, 500), phase = TouchPhase.Began } };
		Engine.Frame();
		Assert.Equal("aim", aim.texture.name);
		// Holding the same touch switches the texture back to aimNot.
		Input.touches[0].phase = TouchPhase.Stationary;
		Engine.Frame();
		Assert.Equal("aimNot", aim.texture.name);
	}
}
