/*
 * Tests for the achievements. Each case builds a fresh Achievements, relocks it and clears the
 * recorded plug-in calls. It then drives the static handlers and checks three things: the unlocked
 * flags, the PlayerPrefs values and the reportAchievement calls. Thresholds are probed on both
 * sides: one short of the count leaves the achievement locked, and the next call unlocks it.
 * Reports are expected once per achievement, in unlock order, so a repeated trigger must add no
 * call.
 */
using System;
using UnityEngine;
using Xunit;

public class AchievementsTests : SceneTest
{
	/// <summary>A game controller's Achievements after its Start, all relocked.</summary>
	static Achievements Fresh()
	{
		Achievements achievements = new GameObject { tag = "GameController" }.AddComponent<Achievements>();
		// One Step runs both Awake and Start. The relock comes after Start so that unlocks saved
		// by an earlier test are dropped, and the calls are cleared last so that neither Start's
		// nor the relock's calls reach the assertions.
		Frames(1);
		achievements.lockAllAchievements();
		AndroidJavaClass.calls.Clear();
		return achievements;
	}

	static string[] Reported(params int[] ids)
	{
		// Builds the Android form of the reports. For example, Reported(7, 8) gives the
		// Main-prefixed strings for reportAchievement(GOOGLE_ACHIEVEMENT_ID_7) and
		// reportAchievement(GOOGLE_ACHIEVEMENT_ID_8), in that order.
		return Array.ConvertAll(ids, id => Main + "reportAchievement(GOOGLE_ACHIEVEMENT_ID_" + id + ")");
	}

	static void Times(int count, Action action)
	{
		for (int i = 0; i < count; i++)
			action();
	}

	[Fact]
	public void ScoreOfTenUnlocksDoubleFiguresSavesAndReportsIt()
	{
		Fresh();
		// A score of 10 is expected to set the flag, save 1 under the achievement's key and make
		// exactly one report, with id 1.
		Achievements.scoreHandler(10);
		Assert.True(Achievements.getAchievement(Achievements.id_Double));
		Assert.Equal(1, SaveData.isAchievementUnlocked(Achievements.ACH_1_DOUBLE_FIGURES));
		Assert.Equal(Reported(1), AndroidJavaClass.calls);
	}

	[Fact]
	public void ScoreBoundsAreTenAndAHundred()
	{
		Fresh();
		// A score of 9 unlocks nothing. A score of 99 unlocks only id_Double, and 100 then adds
		// id_Triple, so the two unlocks give exactly two calls. After a relock, a single score of
		// 100 unlocks both at once.
		Achievements.scoreHandler(9);
		Assert.False(Achievements.getAchievement(Achievements.id_Double));
		Achievements.scoreHandler(99);
		Assert.True(Achievements.getAchievement(Achievements.id_Double));
		Assert.False(Achievements.getAchievement(Achievements.id_Triple));
		Achievements.scoreHandler(100);
		Assert.True(Achievements.getAchievement(Achievements.id_Triple));
		Assert.Equal(2, AndroidJavaClass.calls.Count);

		Fresh();
		Achievements.scoreHandler(100);
		Assert.True(Achievements.getAchievement(Achievements.id_Double) && Achievements.getAchievement(Achievements.id_Triple));
	}

	[Fact]
	public void IosReportsTheAchievementName()
	{
		// Application.platform is a static field, so this setting lasts for the rest of this test.
		// On this platform the report carries the achievement's name in place of a numeric id.
		Application.platform = RuntimePlatform.IPhonePlayer;
		Fresh();
		Achievements.scoreHandler(10);
		Assert.Equal(1, Calls("reportAchievement(com.ralnozo.rollerpolar.doublefigures)"));
	}

	[Fact]
	public void TheHundredthOfEachObstacleUnlocksItsAchievement()
	{
		Fresh();
		Action[] handlers = { Achievements.rockHandler, Achievements.treeHandler, Achievements.mooseHandler, Achievements.beaverHandler };
		int[] ids = { Achievements.id_100Rocks, Achievements.id_100Trees, Achievements.id_100Moose, Achievements.id_100Beaver };
		for (int i = 0; i < handlers.Length; i++)
		{
			// For each handler, 99 calls leave its achievement locked and the 100th unlocks it.
			// Walking the handlers in this order yields the reports 7, 8, 9 and 10.
			Times(99, handlers[i]);
			Assert.False(Achievements.getAchievement(ids[i]));
			handlers[i]();
			Assert.True(Achievements.getAchievement(ids[i]));
		}
		Assert.Equal(Reported(7, 8, 9, 10), AndroidJavaClass.calls);
	}

	[Fact]
	public void BallJumpsUnlockTheFirstTheThirtiethAndFiveInARow()
	{
		Fresh();
		Achievements.ballJumpHandler(false);
		Assert.True(Achievements.getAchievement(Achievements.id_JumpBall));
		// The first jump already unlocked id_JumpBall. These 28 jumps bring the count to 29, which
		// still leaves id_JumpBall30 locked, and the next jump, the 30th, unlocks it. Only the
		// final call, with true, unlocks id_Speed.
		Times(28, () => Achievements.ballJumpHandler(false));
		Assert.False(Achievements.getAchievement(Achievements.id_JumpBall30));
		Achievements.ballJumpHandler(false);
		Assert.True(Achievements.getAchievement(Achievements.id_JumpBall30));
		Assert.False(Achievements.getAchievement(Achievements.id_Speed));
		Achievements.ballJumpHandler(true);
		Assert.True(Achievements.getAchievement(Achievements.id_Speed));
	}

	[Fact]
	public void TripsOnHatPenguinAndTheTenthBirdSupermanAndSnowmanUnlockOnce()
	{
		Fresh();
		// After nine bird trips id_TripBird stays locked. In the loop's first pass the tenth bird
		// trip unlocks it first, and the other four unlock on their first call. The second pass
		// adds no reports, which gives the order 13, 12, 14, 4, 11.
		Times(9, () => Achievements.tripped(Achievements.id_TripBird));
		Assert.False(Achievements.getAchievement(Achievements.id_TripBird));
		Times(2, () =>
		{
			Achievements.tripped(Achievements.id_TripBird);
			Achievements.tripped(Achievements.id_TripHat);
			Achievements.tripped(Achievements.id_TripPenguin);
			Achievements.supermanHandler();
			Achievements.snowmanSkipped();
		});
		Assert.Equal(Reported(13, 12, 14, 4, 11), AndroidJavaClass.calls);
	}

	[Fact]
	public void DayAndNightNeedsBoth()
	{
		Fresh();
		// Playing by day twice is not enough. Only a later night play unlocks id_DayNight.
		Achievements.setPlayDay(true);
		Achievements.setPlayDay(true);
		Assert.False(Achievements.getAchievement(Achievements.id_DayNight));
		Achievements.setPlayDay(false);
		Assert.True(Achievements.getAchievement(Achievements.id_DayNight));
	}

	[Fact]
	public void StartRestoresSavedUnlocksAndGrindCountsAndLockAllRelocks()
	{
		Fresh();
		// Both values are saved before a new Achievements is created, so that its Start reads
		// them. The saved bird count of 9 plus one trip makes 10, which unlocks the bird
		// achievement, and saveGrindNumbers then writes 10 back.
		SaveData.setAchievementUnlocked(Achievements.ACH_11_SNOWMAN, 1);
		SaveData.setAchievementScore("numBirds", 9);
		Achievements achievements = new GameObject().AddComponent<Achievements>();
		Frames(1);
		Assert.True(Achievements.getAchievement(Achievements.id_Snowman));
		Achievements.tripped(Achievements.id_TripBird);
		Assert.True(Achievements.getAchievement(Achievements.id_TripBird));
		Achievements.saveGrindNumbers();
		Assert.Equal(10, SaveData.getAchievementScore("numBirds"));

		// The relock also clears the saved flags. The following Start therefore finds the snowman
		// locked, and the bird flag is saved as 0.
		achievements.lockAllAchievements();
		new GameObject().AddComponent<Achievements>();
		Frames(1);
		Assert.False(Achievements.getAchievement(Achievements.id_Snowman));
		Assert.Equal(0, SaveData.isAchievementUnlocked(Achievements.ACH_13_BIRD_TRIP));
	}
}
