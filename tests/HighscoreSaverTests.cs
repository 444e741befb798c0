/*
 * Tests HighscoreSaver's posting and loading against a Receiver component that records what its
 * message methods are given. Each test boots online or offline, makes a call, waits 0.05 simulated
 * seconds so the request's answer can arrive, and then checks the Receiver's fields or what the
 * menu shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>Receives HighscoreSaver's answers, as the game's screens do.</summary>
public class Receiver : MonoBehaviour
{
	public List<HighscoreSaver.Highscore> Scores;
	public List<float> Trophies;
	public bool Posted;
	void OnHighscoreLoaded(List<HighscoreSaver.Highscore> list) { Scores = list; }
	void OnTrophiesLoaded(List<float> list) { Trophies = list; }
	void OnHighscorePosted() { Posted = true; }
}

public class HighscoreSaverTests
{
	/// <summary>
	/// Days since Sunday, since DayOfWeek counts Sunday as 0, so on a Wednesday this is 3 days;
	/// load passes it as the span of the weekly table.
	/// </summary>
	private static readonly TimeSpan week = TimeSpan.FromDays((int)DateTime.Now.DayOfWeek);

	private static Receiver receiver(bool online)
	{
		Boot(online);
		return new GameObject("Receiver").AddComponent<Receiver>();
	}

	private static List<HighscoreSaver.Highscore> load(Receiver r, bool daily)
	{
		// Cleared first, so an answer that never comes shows as null rather than as the previous
		// list.
		r.Scores = null;
		HighscoreSaver.LoadScores(r, daily ? DateTime.Now.TimeOfDay : week, daily);
		Do("wait 0.05");
		return r.Scores;
	}

	[Fact]
	public void PostedScoresComeBackInTheirTableAndRank()
	{
		Receiver r = receiver(true);
		HighscoreSaver.PostScore(r, "me|Me", "80", false);
		HighscoreSaver.PostScore(r, "x|X", "40", false);
		HighscoreSaver.PostScore(r, "d|Dee", "70", true);
		Do("wait 0.05");
		Assert.True(r.Posted);
		List<HighscoreSaver.Highscore> weekly = load(r, false);
		// The percentage comes out as 1 for the top score of 80 and 0.5 for 40, and Dee's daily
		// post stays out of the weekly table.
		Assert.Equal(new[] { "me|Me 80 1", "x|X 40 0.5" }, weekly.Select(h => h.name + " " + h.score + " " + h.percentage));
		ScoreHelper.Status s = ScoreHelper.CalculateStatus(weekly, 60);
		// A score of 60 falls between 80 and 40, which gives rank 2 and 50 percent.
		Assert.Equal((2, 50), (s.Rank, s.Percentage));
		Assert.Equal("d|Dee", load(r, true).Single().name);
		HighscoreSaver.GetTrophies(r, "d");
		Do("wait 0.05");
		Assert.Equal(new[] { 1f }, r.Trophies);
	}

	[Fact]
	public void EmptyTablesAndAnUnreachableServer()
	{
		Receiver r = receiver(true);
		Assert.Equal("No highscores yet", load(r, false).Single().name);
		r = receiver(false);
		Assert.Contains("Error connecting to server", load(r, false).Select(h => h.name));
		HighscoreSaver.GetTrophies(r, "me");
		Do("wait 0.05");
		// Offline, the trophy list carries -1 instead of trophies.
		Assert.Contains(-1f, r.Trophies);
	}

	[Fact]
	public void WithSubmissionOffNothingIsPostedButThePostIsAnswered()
	{
		Receiver r = receiver(true);
		PlayerPrefs.SetInt("submission", 0);
		HighscoreSaver.PostScore(r, "me|Me", "80", false);
		Assert.True(r.Posted);
		Assert.Equal("No highscores yet", load(r, false).Single().name);
	}

	[Fact]
	public void PublicHelpersOfTheMenu()
	{
		Menu();
		HighscoreSaver.updateGameStats(Find<MainMenuState>("MainMenu"));
		Do("wait 0.05");
		Assert.Equal(1, Server.GamesPlayed("clementine"));
		Assert.Equal(new Rect(10, 20, 30, 40), SkinProvider.ScaleRect(new Rect(10, 20, 30, 40)));
		DebugGuiText.Log("first");
		DebugGuiText.LogLine("second");
		Do("wait 0.05");
		Assert.EndsWith("first / second", Shown);
	}
}
