/*
 * Tests for the remaining scene scripts: analytics reports, camera shake, rumble and night colour,
 * snow particles, obstacle and penguin sprites, the sorting-layer helper, and the plug-in wrappers
 * and screen corners. Each test builds objects, steps frames, then checks positions, sprites or
 * the calls recorded in AndroidJavaClass.calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AnalyticsTests : SceneTest
{
	[Fact]
	public void StartsTrackingAndReportsGameStartedAndEvents()
	{
		// The first frame's Start is expected to start analytics and report "app started". Only
		// after that does gameStarted add its own screen view.
		new GameObject().AddComponent<AnalyticsManager>();
		Frames(1);
		AnalyticsManager.gameStarted();
		AnalyticsManager.sendEvent(AnalyticsManager.CAT_GAMEPLAY, AnalyticsManager.WHAT_KILLED_THEM, "moose");
		Assert.Equal(new[] { Main + "startGoogleAnalytics(UA-XXXXXXX-X)", Main + "reportScreenView(app started)",
			Main + "reportScreenView(gameplay started)", Main + "trackEvent(gameplay, what killed them, moose)" }, AndroidJavaClass.calls);
	}

	[Fact]
	public void GameOverReportsTheScoreBand()
	{
		// Each upper bound is inclusive. For example, 5 reports "0 - 5" and 6 reports "6 - 20";
		// likewise 100 reports "81 - 100" and 101 reports "100 plus". No frame is needed, because
		// gameOver is called statically.
		foreach (int score in new[] { 5, 6, 20, 21, 40, 41, 60, 61, 80, 81, 100, 101 })
			AnalyticsManager.gameOver(score);
		string[] bands = { "0 - 5", "6 - 20", "6 - 20", "21 - 40", "21 - 40", "41 - 60", "41 - 60", "61 - 80", "61 - 80", "81 - 100", "81 - 100", "100 plus" };
		Assert.Equal(Array.ConvertAll(bands, band => Main + "reportScreenView(game over " + band + ")"), AndroidJavaClass.calls);
	}
}

public class CameraTests : SceneTest
{
	/// <summary>
	/// This is the camera position that Program.cs also starts with.
	/// </summary>
	static readonly Vector3 Rest = new Vector3(0f, 0f, -10f);

	static CameraControl InGame(GameController gc)
	{
		// Adds the control to the main camera and sets the game state. One frame then runs the
		// control's Awake and Start while the game is in progress.
		CameraControl control = Camera.main.gameObject.AddComponent<CameraControl>();
		gc.state = gc.IN_GAME;
		Frames(1);
		return control;
	}

	/// <summary>The largest offset of the camera from its rest over these frames.</summary>
	static float Offset(int frames)
	{
		// Steps before each read, so the first position read is already one frame in. The offset
		// is the larger of |x| and |y|.
		float offset = 0f;
		for (int i = 0; i < frames; i++)
		{
			Frames(1);
			Vector3 position = Camera.main.transform.position;
			offset = Math.Max(offset, Math.Max(Math.Abs(position.x), Math.Abs(position.y)));
		}
		return offset;
	}

	[Fact]
	public void ShakesAfterAnImpactThenRests()
	{
		CameraControl control = InGame(Controller());
		control.shakeCamera();
		// A plain shake peaks at 0.01 during 12 frames, and the camera is back at rest 2 frames
		// later, 14 frames in all.
		Assert.Equal(0.01f, Offset(12), 4);
		Frames(2);
		Assert.Equal(Rest, Camera.main.transform.position);
	}

	[Fact]
	public void BigShakeIsLargerAndLastsTwiceAsLong()
	{
		CameraControl control = InGame(Controller());
		control.bigImpactShake();
		// After skipping 14 frames, the big shake is still moving by 0.019 to 0.041 over the next
		// 10. It rests after 26 frames, against 14 for the plain shake.
		Frames(14);
		Assert.InRange(Offset(10), 0.019f, 0.041f);
		Frames(2);
		Assert.Equal(Rest, Camera.main.transform.position);
	}

	[Theory]
	[InlineData(1.6f, 0f)]
	[InlineData(1.8f, 0.005f)]
	[InlineData(2.1f, 0.01f)]
	[InlineData(2.2f, 0.02f)]
	public void RumblesByGameSpeed(float speed, float rumble)
	{
		GameController gc = Controller();
		InGame(gc);
		gc.speed = speed;
		Assert.Equal(rumble, Offset(40), 4);
	}

	[Fact]
	public void RestsWhenNotInGameOrPaused()
	{
		GameController gc = Controller();
		CameraControl control = InGame(gc);
		// With state 0 a requested shake moves nothing, and a paused game stays at rest as well.
		gc.state = 0;
		control.shakeCamera();
		Assert.Equal(0f, Offset(5));
		gc.state = gc.IN_GAME;
		gc.isPaused = true;
		Assert.Equal(0f, Offset(5));
		Assert.Equal(Rest, Camera.main.transform.position);
	}

	[Fact]
	public void NightSkyColour()
	{
		// The colour scheme is static and is set before the camera's first frame. The expected
		// background colour and Color clear flags are checked only after that frame.
		GameSettings.colourScheme = GameSettings.SCHEME_NIGHT;
		InGame(Controller());
		Assert.Equal(new Color(0.3f, 0.19f, 0.72f, 1f), Camera.main.backgroundColor);
		Assert.Equal(CameraClearFlags.Color, Camera.main.clearFlags);
	}
}

public class SnowAndObstacleTests : SceneTest
{
	static int Particles()
	{
		return Scene.objects.FindAll(o => o.GetComponent<SnowBallParticle>() != null).Count;
	}

	[Fact]
	public void SnowParticleFliesWithSpeedAndGravityUnlessPaused()
	{
		GameController gc = Controller();
		Frames(1);
		gc.speed = 1f;
		// The expected values give the motion rule. In one frame of 1/60 s, x moves by (vx +
		// speed) / 60, so from 1 by 3/60. y moves by vy less 0.15, so by 2.85 / 60.
		SnowBallParticle particle = gc.createTinySnowParticle(new Vector3(1f, 0f, 0f), new Vector2(2f, 3f));
		Frames(1);
		Assert.Equal(1f + 3f / 60f, particle.transform.position.x, 4);
		Assert.Equal((3f - 0.15f) / 60f, particle.transform.position.y, 4);
		// While paused, ten frames must leave the position exactly unchanged.
		gc.isPaused = true;
		Vector3 position = particle.transform.position;
		Frames(10);
		Assert.Equal(position, particle.transform.position);
	}

	[Theory]
	[InlineData(30f, 10f, true)]
	[InlineData(0f, 0f, false)]
	public void SnowParticleIsDestroyedPastTheRightOrBelowTheBottomEdge(float speed, float vy, bool right)
	{
		GameController gc = Controller();
		gc.speed = speed;
		SnowBallParticle particle = gc.createTinySnowParticle(new Vector3(0f, 0f, 0f), new Vector2(0f, vy));
		// The loop stops once the implicit bool turns false after Destroy. Destroy only flags the
		// object, so its last position can still be read.
		for (int i = 0; i < 200 && particle; i++)
		{
			Vector3 inside = particle.transform.position;
			Assert.True(inside.x <= gc.edgeRight && inside.y >= gc.edgeBtm);
			Frames(1);
		}
		Vector3 last = particle.transform.position;
		Assert.False(particle);
		Assert.Equal(right, last.x > gc.edgeRight);
		Assert.Equal(!right, last.y < gc.edgeBtm);
	}

	static (ObsticalBasic, SpriteRenderer) Obstacle()
	{
		// Three separate sprites are used so that Assert.Same can tell which one the renderer
		// shows.
		GameObject obstacle = new GameObject();
		SpriteRenderer sr = obstacle.AddComponent<SpriteRenderer>();
		ObsticalBasic ob = obstacle.AddComponent<ObsticalBasic>();
		ob.spriteNorm = new Sprite();
		ob.spriteAroundBall = new Sprite();
		ob.spriteExit = new Sprite();
		return (ob, sr);
	}

	static Sprite[] Penguin(ObsticalBasic ob)
	{
		PenguinAnimControl anim = ob.gameObject.AddComponent<PenguinAnimControl>();
		// Six separate frames are assigned and also returned, so the shown sprites can be compared
		// frame by frame.
		Sprite[] frames = { anim.sf_00 = new Sprite(), anim.sf_01 = new Sprite(), anim.sf_02 = new Sprite(),
			anim.sf_03 = new Sprite(), anim.sf_04 = new Sprite(), anim.sf_05 = new Sprite() };
		return frames;
	}

	[Fact]
	public void PenguinPlaysSixFramesAtFifteenFpsAndThrowsSnowOnTheLast()
	{
		Controller();
		var (ob, sr) = Obstacle();
		Sprite[] frames = Penguin(ob);
		List<Sprite> shown = new List<Sprite>();
		// A step of 1/16 s is just over a fifteenth of a second, so each step advances one
		// animation frame. Seven steps show frames 0 to 5 and then wrap to 0. One snow particle
		// appears on the sixth step, on the last frame, and none is added on the seventh.
		for (int i = 0; i < 7; i++)
		{
			Frames(1, 1f / 16f);
			shown.Add(sr.sprite);
			Assert.Equal(i < 5 ? 0 : 1, Particles());
		}
		Assert.Equal(new[] { frames[0], frames[1], frames[2], frames[3], frames[4], frames[5], frames[0] }, shown);
	}

	[Fact]
	public void HitOrExitingObstacleShowsItsSpriteAndThePenguinFreezes()
	{
		Controller();
		var (ob, sr) = Obstacle();
		Penguin(ob);
		// A hit obstacle shows its around-ball sprite after eight frames, with no snow thrown.
		// Setting exiting then switches the renderer to the exit sprite.
		ob.hitball = true;
		Frames(8, 1f / 16f);
		Assert.Same(ob.spriteAroundBall, sr.sprite);
		Assert.Equal(0, Particles());
		ob.exiting = true;
		Frames(1);
		Assert.Same(ob.spriteExit, sr.sprite);
	}

	static (ObsticalBasic, SpriteRenderer, ObsticalNightSprites) NightSprites()
	{
		var (ob, sr) = Obstacle();
		// One frame runs the night component's Start after the obstacle's.
		ObsticalNightSprites night = ob.gameObject.AddComponent<ObsticalNightSprites>();
		night.spriteNorm = new Sprite();
		night.spriteAroundBall = new Sprite();
		night.spriteExit = new Sprite();
		Frames(1);
		return (ob, sr, night);
	}

	[Fact]
	public void AtNightTheObstacleShowsTheNightSprites()
	{
		GameSettings.colourScheme = GameSettings.SCHEME_NIGHT;
		var (ob, sr, night) = NightSprites();
		// At night the renderer starts on the night normal sprite and, after a hit, shows the
		// night around-ball sprite. The obstacle's own exit sprite is replaced by the night one.
		Assert.Same(night.spriteNorm, sr.sprite);
		ob.hitball = true;
		Frames(1);
		Assert.Same(night.spriteAroundBall, sr.sprite);
		Assert.Same(night.spriteExit, ob.spriteExit);
	}

	[Fact]
	public void ByDayTheObstacleKeepsItsSprites()
	{
		var (ob, sr, night) = NightSprites();
		Assert.NotSame(night.spriteNorm, sr.sprite);
		Assert.Same(ob.spriteNorm, sr.sprite);
	}

	[Fact]
	public void SortingLayerExposerSetsAndUpdatesTheLayer()
	{
		GameObject text = new GameObject();
		MeshRenderer mesh = text.AddComponent<MeshRenderer>();
		SortingLayerExposer exposer = text.AddComponent<SortingLayerExposer>();
		Frames(1);
		// After one frame the mesh is on layer "GUI" with order 9. updateSortingOrder changes both
		// values at once.
		Assert.Equal(("GUI", 9), (mesh.sortingLayerName, mesh.sortingOrder));
		exposer.updateSortingOrder("Foreground", 3);
		Assert.Equal(("Foreground", 3), (mesh.sortingLayerName, mesh.sortingOrder));
	}
}

public class RalnozoUtilsTests : SceneTest
{
	[Fact]
	public void EachWrapperCallsItsPluginMethodWithItsArguments()
	{
		// Each wrapper is called once. The expected list shows which plug-in method it reaches,
		// with the Main prefix cut off.
		RalnozoUtils.StartGoogleAnalytics("UA-1");
		RalnozoUtils.TrackEvent("c", "a", "l");
		RalnozoUtils.TrackEventWithValue("c", "a", "l", 2.5);
		RalnozoUtils.TrackScreenView("s");
		RalnozoUtils.LoadAd("unit");
		RalnozoUtils.ShowAd();
		RalnozoUtils.ShowExitConfirm();
		RalnozoUtils.SocialShare("twitter", "m1");
		RalnozoUtils.SocialShareWithScreenshot("twitter", "m2");
		RalnozoUtils.SubmitScore("board", 42);
		RalnozoUtils.ShowLeaderboard("board");
		RalnozoUtils.ReportAchievement("ach");
		RalnozoUtils.ShowAchievements();
		// CallStatic<T> returns default(T), so the player reads as signed out.
		Assert.False(RalnozoUtils.IsPlayerSignedIn());
		RalnozoUtils.GooglePlayServicesSignIn();
		RalnozoUtils.ForceSignIn();
		RalnozoUtils.ForceSignOut();
		RalnozoUtils.RemoveAdsInApp();
		RalnozoUtils.RestoreInApp();
		Assert.Equal(new[] { "startGoogleAnalytics(UA-1)", "trackEvent(c, a, l)", "trackEventWithValue(c, a, l, 2)", "reportScreenView(s)",
			"loadAds(unit)", "displayInterstitial()", "showExitConfirm()", "openSharePanel(m1)", "openSharePanel(m2)",
			"submitScore(board, 42)", "showLeaderboard(board)", "reportAchievement(ach)", "showAchievements()", "isPlayerSignedIn()",
			"leaderboardSignIn()", "leaderboardUserSignIn()", "googlePlayServicesSignOut()", "removeAds()", "removeAds()" },
			AndroidJavaClass.calls.ConvertAll(call => call.Substring(Main.Length)));
		// The purchase and restore calls both go to removeAds. Nothing answers them, so AdsRemoved
		// stays empty.
		Assert.Equal("", PlayerPrefs.GetString("AdsRemoved"));
	}

	[Fact]
	public void CornersComeFromTheCameraSizeAndTheScreenAspect()
	{
		Controller();
		// With an orthographic size of 4.5 and a 1280 by 720 screen, the half height is 4.5 and
		// the half width is 4.5 × 1280 / 720 = 8. That gives ±8 and ±4.5 at the corners.
		Camera.main.orthographicSize = 4.5f;
		Assert.Equal(new Vector2(8f, 4.5f), RalnozoUtils.GetCorner(RalnozoUtils.Corner.TopRight));
		Assert.Equal(new Vector2(-8f, 4.5f), RalnozoUtils.GetCorner(RalnozoUtils.Corner.TopLeft));
		Assert.Equal(new Vector2(8f, -4.5f), RalnozoUtils.GetCorner(RalnozoUtils.Corner.BottomRight));
		Assert.Equal(new Vector2(-8f, -4.5f), RalnozoUtils.GetCorner(RalnozoUtils.Corner.BottomLeft));
	}
}
