/*
 * Unit tests call the score, date and MD5 helpers directly, and scene tests drive the game through
 * Play's helpers, checking player state, screen text, the engine log and the in-process highscore
 * server. Play keeps static state and the assembly turns off parallel test runs, so each scene
 * test starts by calling Scene or Menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.GalvaTix.scripts;
using GalvaTix.scripts.scores;
using UnityEngine;
using Xunit;
using static Play;
using Highscore = HighscoreSaver.Highscore;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
	[Fact]
	public void CalculateStatusRanksSortsAndReportsMessages()
	{
		ScoreHelper.Status s = ScoreHelper.CalculateStatus(new List<Highscore> {
			new Highscore("b|B", "50", "", "0.5"), new Highscore("a|A", "100", "", "1"), new Highscore("c|C", "10", "", "0.25") }, 60);
		Assert.Equal(new[] { 100, 50, 10 }, s.List.Select(p => p.Score));
		// A score of 60 lies between 100 and 50, so it ranks second at 50 percent, and the
		// thresholds below map 50 to trophy 2.
		Assert.Equal((2, 50, 2, false), (s.Rank, s.Percentage, s.Trophy, s.Error));
		s = ScoreHelper.CalculateStatus(new List<Highscore> { new Highscore("No highscores yet") }, 5);
		// A list holding only a message counts as an error, with rank -2, and the message is
		// passed through.
		Assert.Equal((-2, 100, 3, true, "No highscores yet"), (s.Rank, s.Percentage, s.Trophy, s.Error, s.Message));
		s = ScoreHelper.CalculateStatus(new List<Highscore> { new Highscore("Error connecting to server") }, 5);
		Assert.Equal((-2, 0, true, "Error connecting to server"), (s.Rank, s.Percentage, s.Error, s.Message));
	}

	[Fact]
	public void TrophyThresholdsAreInclusive()
	{
		// Each boundary value falls in the better class: 95 gives 0, 55 gives 1 and 20 gives 2,
		// while 94, 54 and 19 drop one class.
		Assert.Equal(new[] { 0, 1, 1, 2, 2, 3 }, new[] { 95, 94, 55, 54, 20, 19 }.Select(ScoreHelper.Trophy));
	}

	[Fact]
	public void PercentageOfNullEmptyAndSortedLists()
	{
		List<ScoreHelper.PlayerScore> list = new List<ScoreHelper.PlayerScore> { new ScoreHelper.PlayerScore("a", 100, 100), new ScoreHelper.PlayerScore("b", 50, 50) };
		Assert.Equal(0, ScoreHelper.Percentage(10, null));
		// An empty list gives 1, but a null list gives 0.
		Assert.Equal(1, ScoreHelper.Percentage(10, new List<ScoreHelper.PlayerScore>()));
		// 60 beats only the 50 of the two scores, which gives 50 percent.
		Assert.Equal(50, ScoreHelper.Percentage(60, list));
		Assert.Equal(0, ScoreHelper.Percentage(5, list));
	}

	[Fact]
	public void LastGameTodayAndThisWeekAndTrophyLists()
	{
		Assert.True(ScoreHelper.LastGameWasToday(DateTime.Now.AddSeconds(-1).ToString()));
		Assert.False(ScoreHelper.LastGameWasToday(DateTime.Now.AddDays(-1).ToString()));
		Assert.True(ScoreHelper.LastGameWasThisWeek(DateTime.Now.ToString()));
		Assert.False(ScoreHelper.LastGameWasThisWeek(DateTime.Now.AddDays(-(int)DateTime.Now.DayOfWeek - 1).ToString()));
		// The week starts at midnight on Sunday, so one second earlier counts as last week.
		Assert.False(ScoreHelper.LastGameWasThisWeek(DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek).AddSeconds(-1).ToString()));
		// Empty segments between pipes are skipped.
		Assert.Equal(new[] { 0.5f, 0.25f }, ScoreHelper.ParseTrophyList("|0.5||0.25|"));
	}

	[Fact]
	public void AFingerSlidingIntoAndOutOfAButtonPressesAndReleasesIt()
	{
		Scene(Constants.SCENE_GAME);
		// The test expects a first press after the finger slides from the centre to 0.1 0.1.
		Do("wait 0.5", "touch 0.5 0.5", "move 0.1 0.1");
		Assert.Equal(Player.JumpStatus.FIRST_PRESSED, Runner.jumpStatus);
		Do("move 0.5 0.5");
		// Sliding back to the centre releases it.
		Assert.Equal(Player.JumpStatus.FIRST_RELEASED, Runner.jumpStatus);
		Do("lift");
		// A button added at runtime takes the next touch and gives the second press.
		new GameObject("PixelJumpButton").AddComponent<JumpButton>().me = new Rect(640, 360, 128, 72);
		Do("wait 0.05", "touch 0.55 0.55");
		Assert.Equal(Player.JumpStatus.SECOND_PRESSED, Runner.jumpStatus);
	}

	[Fact]
	public void OnlyTheFingerThatPressedAButtonReleasesIt()
	{
		Menu();
		Do("tap S", "wait 0.1");
		ApplySettingsButton apply = Find<ApplySettingsButton>("ApplyButton");
		apply.OnTouchDown(1);
		// A release from finger 2 must not count for the press made by finger 1.
		apply.OnTouchUp(2);
		Assert.True(Find<SettingsScreen>("SettingsScreen").IsEnabled);
		apply.OnTouchUp(1);
		Assert.False(Find<SettingsScreen>("SettingsScreen").IsEnabled);
	}

	[Fact]
	public void StoredTrophiesCancelLoadedOnesOneForOne()
	{
		Menu();
		PlayerPrefs.SetString("highscores_my_trophies", "0.5|0.5");
		Find<MainMenuState>("MainMenu").OnTrophiesLoaded(new List<float> { 0.5f, 0.5f, 0.5f, 0.9f, -1 });
		// The two stored 0.5 entries cancel two of the three loaded ones, so only one 0.5 and the
		// 0.9 are added, and the test expects no -1 in the result.
		Assert.Equal("0.5|0.5|0.5|0.9", PlayerPrefs.GetString("highscores_my_trophies"));
		Do("wait 0.1");
		Assert.Contains("You received a BRONZE trophy!", Shown);
	}

	[Fact]
	public void TheSecondJumpComesOnlyOnceInTheAir()
	{
		Scene(Constants.SCENE_GAME);
		Do("wait 0.5");
		Runner.OnJumpDown();
		Assert.Equal(5, Runner.rigidbody2D.velocity.y);
		Runner.OnJumpDown();
		// A second press while the first is still held gives 5.1 and does not start a second jump.
		Assert.Equal(5.1f, Runner.rigidbody2D.velocity.y, 3);
		Runner.OnJumpUp();
		Do("wait 0.3");
		Runner.OnJumpDown();
		Assert.Equal((Player.JumpStatus.SECOND_PRESSED, 3f), (Runner.jumpStatus, Runner.rigidbody2D.velocity.y));
		Runner.OnJumpUp();
		Runner.OnJumpDown();
		// After the second jump, a further press leaves the state and the velocity as they are.
		Assert.Equal((Player.JumpStatus.SECOND_RELEASED, 3f), (Runner.jumpStatus, Runner.rigidbody2D.velocity.y));
	}

	[Fact]
	public void FallingBelowTheLevelOrStandingStillKills()
	{
		Scene(Constants.SCENE_GAME);
		Do("wait 0.5");
		Runner.transform.position = new Vector3(2, -5.5f, 0);
		Do("wait 0.05");
		Assert.True(Runner.IsDead);
		Do("tap R", "wait 1.2");
		Runner.accelerationPerSecond = 0;
		Runner.CurrentSpeed = 0;
		Do("wait 0.9");
		// At zero speed the player is still alive after 0.9 s and dead by 1.2 s.
		Assert.False(Runner.IsDead);
		Do("wait 0.3");
		Assert.True(Runner.IsDead);
	}

	[Fact]
	public void VibrationAndSubmissionSwitchedOffAreHonoured()
	{
		Menu();
		// The two settings touches switch vibration and submission off before G and P start a
		// game.
		Do("tap S", "touch 0.2 0.4", "lift", "touch 0.7 0.4", "lift", "tap Escape", "tap G", "tap P", "wait 3");
		Run(20, false);
		Do("wait 0.1");
		Assert.DoesNotContain("[Handheld] Vibrate", Log);
		Assert.Contains("Game Over!", Shown);
		Assert.Equal("{ error: \"No entries found.\" }", WeeklyOnServer);
	}

	[Fact]
	public void MD5Helpers()
	{
		Assert.Equal("0123456789ABCDEFFEDCBA9876543210", new Digest().ToString());
		Assert.Equal(0x44332211u, MD5Helper.ReverseByte(0x11223344));
		// The top bit wraps round: 0x80000001 rotated left by one gives 3.
		Assert.Equal(3u, MD5Helper.RotateLeft(0x80000001, 1));
	}
}
