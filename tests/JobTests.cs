/*
 * Plays the game's scenes end to end. Each test starts through Play's Boot, Menu or Scene, where
 * Menu's callback seeds the server's tables and the prefs. It then drives input with Do steps
 * (taps, held buttons, touches given as screen fractions, waits in seconds) and with Run. Finally
 * it checks the text shown, the log, PlayerPrefs, the loaded level and object positions.
 */
using System.Linq;
using Assets.GalvaTix.scripts;
using Assets.GalvaTix.scripts.level;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>One test a job of the game, each from the scenes the start builds.</summary>
public class JobTests
{
	[Fact]
	public void IntroFadesAndTheMenuComesUpWithVocalsAndMusic()
	{
		Boot();
		Do("wait 0.5");
		Assert.Contains("[blend]", Shown);
		Assert.Contains("[AudioSource] Play music_intro", Log);
		Do("wait 5");
		Assert.Equal(Constants.SCENE_MENU, Application.loadedLevel);
		Assert.Contains("[AudioSource] Play vocals", Log);
		Do("wait 1");
		Assert.Contains("[AudioSource] Play music_loop", Log);
		// The first start leaves a non-empty player id, with the name set to the same value.
		Assert.NotEqual(string.Empty, PlayerPrefs.GetString("playerid"));
		Assert.Equal(PlayerPrefs.GetString("playerid"), PlayerPrefs.GetString("playername"));
		BlendPlane.GetInstance().BlendOut();
		Do("wait 3");
		Assert.Contains("[blend]", Shown);
	}

	[Fact]
	public void MenuLoadsTodaysScoresAndTrophiesAndAnswersItsKeys()
	{
		// The daily table gets me at 90 over x at 10, and the last daily time is now, with a daily
		// best of 95.
		Menu(true, () => {
			Post("me|Me", 90, true);
			Post("x|X", 10, true);
			PlayerPrefs.SetString("playerid", "me");
			PlayerPrefs.SetString("highscores_last_daily", System.DateTime.Now.ToString());
			PlayerPrefs.SetInt("highscores_daily", 95);
		});
		// Being first in the daily table gives the trophy string "1" and the gold message.
		Assert.Equal("1", PlayerPrefs.GetString("highscores_my_trophies"));
		Assert.Contains("You received a GOLD trophy!", Shown);
		Assert.Contains("[MainMenuState] on trophies loaded!", Shown);
		Do("tap Escape", "tap G");
		Assert.Contains("[trophy_gold]", Shown);
		Do("tap Escape", "tap H");
		Assert.Contains("Daily Highscores | 1. | Me | 90 | 2. | X | 10", Shown);
		// Kept to check that after T the backdrop has moved left.
		float x = GameObject.Find("Backdrop").transform.position.x;
		Do("tap Escape", "tap T");
		Assert.False(PlayerPrefs.HasKey("highscores_my_trophies"));
		Assert.True(GameObject.Find("Backdrop").transform.position.x < x);
		Do("tap R");
		Assert.False(PlayerPrefs.HasKey("playerid"));
		Do("tap Escape");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void SettingsSaveTheCutNameAndVolumeAndCancelReverts()
	{
		Menu();
		// Only ten characters of the typed name are kept: "Alexander " is nine letters and a
		// space. The slider sets volume 0.5, and the touch at 0.65 0.1 saves and closes.
		Do("tap S", "type Alexander the Great", "slide 0.5", "wait 0.1", "touch 0.65 0.1", "lift");
		Assert.Equal("Alexander ", PlayerPrefs.GetString("playername"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("volume"));
		Assert.DoesNotContain("Settings", Shown);
		// The touch at 0.35 0.1 cancels, so reopening still shows the saved name and the listener
		// keeps volume 0.5.
		Do("tap S", "type Bob", "slide 0.2", "touch 0.35 0.1", "lift", "tap S");
		Assert.Contains("Alexander ", Shown);
		Assert.Equal(0.5f, AudioListener.volume);
		Do("touch 0.2 0.4", "lift", "touch 0.7 0.4", "lift");
		Assert.True(PlayerPrefs.HasKey("submission"));
		Assert.True(PlayerPrefs.HasKey("vibration"));
		Assert.Contains("[checkbox_off] | [checkbox_off]", Shown);
		Do("tap Escape");
		Assert.Equal("Alexander ", PlayerPrefs.GetString("playername"));
	}

	[Fact]
	public void HighscoreScreenShowsBestTrophiesAndBothTopFivesAndScrolls()
	{
		Menu(true, () => {
			// Weekly scores run from 10 to 60 for p1 to p6, and Dee is only in the daily table.
			for (int i = 1; i <= 6; i++) Post("p" + i + "|P" + i, i * 10, false);
			Post("d|Dee", 70, true);
			PlayerPrefs.SetInt("highscores", 123);
			PlayerPrefs.SetString("highscores_my_trophies", "0.96|0.6|0.7|0.1");
		});
		Do("tap H");
		Assert.Contains("Best: | 123 | DAILY CHALLENGE | x 1 | x 2 | x 0 | Weekly Highscores | 1. | P6 | 60 | 2. | P5 | 50", Shown);
		// Only the top five show, so P1 with 10 drops out.
		Assert.DoesNotContain("P1", Shown);
		Assert.Contains("Daily Highscores | 1. | Dee | 70", Shown);
		HighscoreScreen scores = Find<HighscoreScreen>("HighscoreScreen");
		// Dragging down by 0.2 of the screen pulls boxHeight below zero. After the lift it keeps
		// falling for at least 0.2 more seconds.
		Do("touch 0.5 0.5", "move 0.5 0.6", "move 0.5 0.7", "lift");
		float dragged = scores.boxHeight;
		Do("wait 0.2");
		Assert.True(dragged < 0 && scores.boxHeight < dragged);
		Do("touch 0.85 0.9", "lift");
		Assert.DoesNotContain("Weekly Highscores", Shown);
		Do("tap H", "tap Escape");
		Assert.DoesNotContain("Weekly Highscores", Shown);
	}

	[Fact]
	public void GameSelectOpensAndStartsEachMode()
	{
		Menu();
		// The touch at 0.6 0.1 opens game select. P, D and the touch at 0.8 0.5 then load the
		// game, daily and tutorial scenes after 3 seconds.
		Do("touch 0.6 0.1", "lift");
		Assert.Contains("Play | Daily | Tutorial", Shown);
		Do("tap Escape");
		Assert.DoesNotContain("Tutorial", Shown);
		Do("tap G", "tap P", "wait 3");
		Assert.Equal(Constants.SCENE_GAME, Application.loadedLevel);
		Menu();
		Do("tap G", "tap D", "wait 3");
		Assert.Equal(Constants.SCENE_DAILY, Application.loadedLevel);
		Menu();
		Do("tap G", "touch 0.8 0.5", "lift", "wait 3");
		Assert.Equal(Constants.SCENE_TUTORIAL, Application.loadedLevel);
	}

	[Fact]
	public void TrophyScreenShowsTheTrophyWonAndCloses()
	{
		Menu(true, () => {
			// Me at 50 ranks second of three, between 60 and 10, which earns silver.
			Post("me|Me", 50, true);
			Post("x|X", 60, true);
			Post("y|Y", 10, true);
			PlayerPrefs.SetString("playerid", "me");
		});
		Assert.Contains("[trophy_silver] | Congrats! | You received a SILVER trophy!", Shown);
		Do("touch 0.85 0.9", "lift");
		Assert.DoesNotContain("Congrats!", Shown);
		Assert.Contains("[button_settings]", Shown);
	}

	[Fact]
	public void WeeklyBoardShowsTopFiveAndTheRunnersRank()
	{
		Menu(true, () => {
			// Scores run from 99 down to 94, so p6 ranks sixth and is left out of the top five.
			for (int i = 1; i <= 6; i++) Post("p" + i + "|P" + i, 100 - i, false);
			PlayerPrefs.SetString("playerid", "p6");
		});
		Assert.Contains("Weekly top 5 | you are #6 | 1 | P1 | 99", Shown);
		Assert.Contains("5 | P5 | 95", Shown);
		Assert.DoesNotContain("P6", Shown);
	}

	[Fact]
	public void TheRunnerRunsJumpsSwitchesColourAndTheWorldFollows()
	{
		Scene(Constants.SCENE_GAME);
		Do("wait 1");
		// After one second the runner is on the ground between x 4 and 6. The shown distance is (x
		// + 8) * 5 cut to an integer, so x = 5 shows 65, and the camera sits about 7 ahead.
		float x = Runner.transform.position.x;
		Assert.InRange(x, 4, 6);
		Assert.InRange(Runner.transform.position.y, -0.01f, 0.01f);
		Assert.Contains("" + (int)((x + 8) * 5), Shown);
		Assert.Equal(x + 7, GameObject.Find("Main Camera").transform.position.x, 0.2f);
		// Holding Jump for 0.2 seconds lifts the runner above 0.5 with the jump material. 1.5
		// seconds after release it is back on the ground running.
		Do("hold Jump", "wait 0.2");
		Assert.True(Runner.transform.position.y > 0.5f);
		Assert.Equal("runner_jump", Runner.renderer.material.name);
		Do("release Jump", "wait 1.5");
		Assert.InRange(Runner.transform.position.y, -0.01f, 0.01f);
		Assert.Equal("runner_run", Runner.renderer.material.name);
		Assert.Equal(3, Object.FindObjectsOfType<LevelElement>().Count(e => e.transform.position.x > 9));
		// Green sets the filter shader's value to 0.4, tints the background and plays the switch
		// sound.
		Do("tap Green");
		Assert.Equal(ColorSwitcher.Filter.GREEN, ColorSwitcher.CurrentFilter);
		Assert.Equal(0.4f, Find<MeshRenderer>("FilterShader").material.GetFloat("_Filter"));
		Assert.Equal(new Color(0.5f, 1, 0.5f), Find<SpriteRenderer>("BackgroundPlane0").color);
		Assert.Contains("[AudioSource] PlayOneShot filter_switch", Log);
		Run(12, true);
		Assert.False(Runner.IsDead);
		Assert.True(Runner.transform.position.x > 60);
		Assert.Contains(Find<BackgroundManager>("Backgrounds").loadedPlanes, p => p.transform.position.x > 50);
	}

	[Fact]
	public void DeathShowsTheGameOverWithDistanceRecordAndRankAndPostsTheScore()
	{
		Scene(Constants.SCENE_GAME);
		// A single weekly score of 1000 is on the server, so the new score ranks second.
		Post("x|X", 1000, false);
		PlayerPrefs.SetString("playerid", "me");
		Run(20, false);
		Assert.True(Runner.IsDead);
		Assert.Contains("[Handheld] Vibrate", Log);
		Do("wait 0.1");
		// The record saved in prefs is the one shown and posted. The posted name is the id
		// followed by an empty name, as no player name is set.
		int score = PlayerPrefs.GetInt("highscores");
		Assert.Contains("POW!", Shown);
		Assert.Contains("Game Over! | New Record! | " + score + "m | rank 2", Shown);
		Assert.Contains("\"name\":\"me|\",\"score\":\"" + score + "\"", WeeklyOnServer);
	}

	[Fact]
	public void ReplayQuitResetEscapeAndPause()
	{
		Scene(Constants.SCENE_GAME);
		Run(20, false);
		// O replays: 2.2 seconds later the runner is alive again near the start.
		Do("tap O", "wait 2.2");
		Assert.False(Runner.IsDead);
		Assert.InRange(Runner.transform.position.x, 0, 1);
		Assert.DoesNotContain("Game Over!", Shown);
		Do("pause");
		Assert.Contains("tap to continue", Shown);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, AudioListener.volume);
		Do("resume", "touch 0.5 0.5", "lift");
		Assert.Equal(1, Time.timeScale);
		// R restarts mid-run. After the next death, the touch at 0.35 0.15 goes back to the menu,
		// as Escape does in a running game.
		Do("wait 1", "tap R", "wait 0.1");
		Assert.InRange(Runner.transform.position.x, 0, 1);
		Run(20, false);
		Do("touch 0.35 0.15", "lift", "wait 3");
		Assert.Equal(Constants.SCENE_MENU, Application.loadedLevel);
		Scene(Constants.SCENE_GAME);
		Do("tap Escape", "wait 3");
		Assert.Equal(Constants.SCENE_MENU, Application.loadedLevel);
	}

	[Fact]
	public void DailyChallengeRepeatsItsTrackAndShowsBestPercentAndTrophy()
	{
		Scene(Constants.SCENE_DAILY);
		Post("x|X", 10, true);
		// The last daily time is one second before today's midnight, so the stored 5000 counts as
		// yesterday's and this run becomes today's best.
		PlayerPrefs.SetString("highscores_last_daily", System.DateTime.Now.Date.AddSeconds(-1).ToString());
		PlayerPrefs.SetInt("highscores_daily", 5000);
		Do("wait 1.5");
		// Element positions after 1.5 seconds, compared after a replay to show that the track
		// repeats.
		float[] track = Object.FindObjectsOfType<LevelElement>().Select(e => e.transform.position.x).ToArray();
		Run(20, false);
		Do("wait 0.1");
		int best = PlayerPrefs.GetInt("highscores_daily");
		Assert.Equal((int)((Runner.transform.position.x + 8) * 5), best);
		Assert.Contains("Better than 100% | Your best today: " + best + "m", Shown);
		Assert.Contains("[trophy_gold]", Shown);
		Do("tap O", "wait 3", "wait 1.5");
		Assert.Equal(track, Object.FindObjectsOfType<LevelElement>().Select(e => e.transform.position.x).ToArray());
	}

	[Fact]
	public void TutorialRestoresTheCheckpointAndItsFinisherLeadsToTheGame()
	{
		Scene(Constants.SCENE_TUTORIAL);
		// Left alone, the runner dies near x 7 within 3 seconds, and O brings it back to the
		// checkpoint between 2 and 3.5.
		Do("wait 3");
		Assert.True(Runner.IsDead);
		Assert.InRange(Runner.transform.position.x, 6.9f, 7.1f);
		Assert.Contains("Game Over! | Last checkpoint?", Shown);
		Do("tap O", "wait 2.2");
		Assert.False(Runner.IsDead);
		Assert.InRange(Runner.transform.position.x, 2, 3.5f);
		// After Green and 2 seconds, the run ends at the finisher with the congratulations screen;
		// O then loads the game.
		Do("tap Green", "wait 2");
		Assert.True(Runner.IsDead);
		Assert.Contains("Congratulations! | Play Game!", Shown);
		Assert.Contains("[AudioSource] PlayOneShot finish", Log);
		Do("tap O", "wait 3");
		Assert.Equal(Constants.SCENE_GAME, Application.loadedLevel);
	}

	[Fact]
	public void OfflineEveryScoreScreenSaysSo()
	{
		Menu(false);
		Do("tap H");
		// Offline, both tables and the menu's load report the missing connection, and game over
		// shows the error with the offline replay button.
		Assert.Contains("Weekly Highscores | No connection! | Daily Highscores | No connection!", Shown);
		Assert.Contains("Error while loading scores!", Shown);
		Application.LoadLevel(Constants.SCENE_GAME);
		Run(20, false);
		Do("wait 0.1");
		Assert.Contains("Error connecting to server", Shown);
		Assert.Contains("[button_replay_offline]", Shown);
	}
}
