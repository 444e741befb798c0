/*
 * Drives the main menu: on first launch it stores a new player id, then chains two server
 * callbacks, highscores first and trophies after. OnHighscoreLoaded combines the list with today's
 * stored daily score into a trophy level for the game-select screen, then requests the player's
 * trophies. OnTrophiesLoaded merges these with the '|'-separated trophy list in PlayerPrefs and
 * passes on only unseen ones. Escape quits only while no sub-screen is open, R clears all saved
 * prefs and T clears the stored trophy list.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.GalvaTix.scripts;

public class MainMenuState : MonoBehaviour
{
    public SettingsScreen settingsScreen;
    public HighscoreScreen scoreScreen;
    public GameSelectScreen gameSelectScreen;
	public TrophyScreen trophyScreen;

	private static bool vocalPlayed = false;

    /// <summary>
    /// On first start, a timestamp string serves as id and default name; parts are zero-padded, so
    /// different times give different ids.
    /// </summary>
    void Awake ()
	{
    	string playerId = PlayerPrefs.GetString(Constants.PLAYER_PREVS_ID);
		if (playerId.Equals(string.Empty)) {
			//very first start
			DateTime d = DateTime.Now;
			playerId = string.Format("{0}{1:00}{2:00}{3:00}{4:00}{5:00}{6:000}",
				d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second, d.Millisecond);
			PlayerPrefs.SetString(Constants.PLAYER_PREVS_ID, playerId);
			PlayerPrefs.SetString(Constants.PLAYER_PREVS_SETTINGS_NAME, playerId);
		}
	}
    
    void Start() {
		// Passes the time elapsed since local midnight as the span of scores to load.
		HighscoreSaver.LoadScores(this, new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second), true);
	}
	
	void OnLevelWasLoaded(int lev) {
        // Restores normal time, so a scene entered with timeScale left at 0 still runs.
        Time.timeScale = 1;
    }

    void Update ()
	{
		if (Input.GetKey (KeyCode.Escape)
		    && !gameSelectScreen.IsEnabled
		    && !settingsScreen.IsEnabled
		    && !scoreScreen.IsEnabled
		    && !trophyScreen.IsEnabled) { // back button on android
			Application.Quit();	
		}
		
		if (Input.GetKey (KeyCode.R)) {
			PlayerPrefs.DeleteAll();
		}
		
		//set T to debug remove trophies
		if (Input.GetKey (KeyCode.T)) {
			PlayerPrefs.DeleteKey(Constants.PLAYER_PREVS_TROPHY_LIST);
		}
	}
	
	//callback for highscore server
	public void OnHighscoreLoaded (List<HighscoreSaver.Highscore> list)
	{
		DebugGuiText.LogLine(Time.time + ": [MainMenuState] on highscore loaded!");
        int dailyScore = 0;
        int trophy = 3;

		// daily
		if (PlayerPrefs.HasKey(Constants.PLAYER_PREVS_LAST_DAILY)) {
			if (ScoreHelper.LastGameWasToday(PlayerPrefs.GetString(Constants.PLAYER_PREVS_LAST_DAILY))) {
				dailyScore = PlayerPrefs.GetInt(Constants.PLAYER_PREVS_DAILY_HIGHSCORES);
			} else {
				PlayerPrefs.SetInt(Constants.PLAYER_PREVS_DAILY_HIGHSCORES, 0);
			}
		}
		ScoreHelper.Status status = ScoreHelper.CalculateStatus(list, dailyScore);

		// display daily today trophies

		trophy = status.Trophy;
		PlayerPrefs.SetInt(Constants.PLAYER_PREVS_CURRENT_TROPHY, trophy);
		gameSelectScreen.SetTrophy(trophy);
		if (!status.Message.Equals("Error connecting to server"))
			scoreScreen.UpdateScores(status.List, false);

		// get my trophies
		string playerId = PlayerPrefs.GetString(Constants.PLAYER_PREVS_ID);
		HighscoreSaver.GetTrophies(this, playerId);
	}

	public void OnTrophiesLoaded (List<float> percentages)
	{
		DebugGuiText.LogLine(Time.time + ": [MainMenuState] on trophies loaded!");
		
		Stack<float> myTrophies = new Stack<float>();
		string myTrophiesStr = PlayerPrefs.GetString(Constants.PLAYER_PREVS_TROPHY_LIST);
		string[] myTrophiesArr = myTrophiesStr.Split(new char[]{'|'});
		foreach (string s in myTrophiesArr) {
			if (!s.Equals(string.Empty)) {
				myTrophies.Push(float.Parse(s));
			}
		}

		List<float> newPercentages = new List<float>();
		foreach (float p in percentages) {
			if (p < 0) {
				DebugGuiText.LogLine("Error while loading scores!");
				continue;
			}
			newPercentages.Add(p);
		}

		// Each stored value removes one equal entry from the server list, so duplicates are
		// counted; e.g. stored 50|20 against server values [20, 50, 50] leaves [50] as new.
		while (myTrophies.Count > 0 && newPercentages.Count > 0) {
			float mine = myTrophies.Pop();
			newPercentages.Remove(mine);
		}
		
		foreach (float mine in newPercentages) {
			Debug.LogWarning("Found new trophy: " + mine);
			if (myTrophiesStr.Length != 0)
				myTrophiesStr += "|";
			// The R format round-trips the float, so the next parse yields a value that Remove can
			// match exactly.
			myTrophiesStr += mine.ToString("R");
		}
		
		PlayerPrefs.SetString(Constants.PLAYER_PREVS_TROPHY_LIST, myTrophiesStr);
		trophyScreen.AddPercentages(newPercentages);
		scoreScreen.UpdateTrophies();
	}
}
