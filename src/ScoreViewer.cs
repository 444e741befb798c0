/*
 * Shows the weekly top five. The first Update after start or after a level load requests scores
 * for the days since Sunday. The callback turns entries of the form id|name into a list sorted by
 * score, fills up to five GuiScore rows and shows the player's rank.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using Assets.GalvaTix.scripts;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class ScoreViewer : MonoBehaviour
{
	List<PlayerScore> scores = new List<PlayerScore>();

    private bool isConnected = false;
    private Player player;
	public GuiScore[] guiScores = null;
	public GUIText playerText = null;
	public GUIText guiTitle = null;
	private string playerName = string.Empty;
	private int myRank = -1;

    private struct PlayerScore : IComparer<PlayerScore> {
    	public string Player;
    	public string PlayerId;
    	public int Score;
    	public PlayerScore(string player, int score, string playerId) {
    		Player = player;
    		Score = score;
    		PlayerId = playerId;
    	}
    	
    	/// <summary>
    	/// The parameters are swapped, so sorting is descending and the result is only a sign; e.g.
    	/// for 10 and 30 it returns 1, which places 30 first.
    	/// </summary>
    	public int Compare (PlayerScore b, PlayerScore a)
        {
            int retVal = 0;
            if (a.Score != b.Score) {
                retVal = (a.Score - b.Score) / Mathf.Abs(a.Score - b.Score);
            }
            return retVal;
        }
    }

	void Start ()
	{	
        player = Player.GetInstance();
		playerText.text = "Connecting...";
		guiTitle.text = string.Empty;
		isConnected = false;
	}
	
	void OnLevelWasLoaded(int level) {
		isConnected = false;
	}

	void Update ()
	{
		if (!isConnected) {
			HighscoreSaver.LoadScores(this, TimeSpan.FromDays((int)DateTime.Now.DayOfWeek));
			isConnected = true;
		}
	}
	
	/// <summary>
	/// Fills rows for the first five entries and returns the first position whose id matches, or
	/// -1; guiScores needs as many rows as entries, up to five. A player ranked 8th returns while
	/// entry 8 is scanned, and one ranked 3rd returns at entry 6.
	/// </summary>
	private int findRank(string playerId) {
		int i = 1;
		int yourRank = -1;
		foreach (PlayerScore s in scores) {
			if (s.PlayerId.Equals(playerId) && yourRank < 0) {
				yourRank = i;
			}
			if (i <= 5) {
				guiScores[i-1].UpdateText(i, s.Player, s.PlayerId, s.Score);
            } else if (yourRank > 0) {
            	return yourRank;
			}
			i++;
		}
		return yourRank;
	}

	//callback for highscore server
	public void OnHighscoreLoaded (List<HighscoreSaver.Highscore> loadedScores)
	{
		Debug.Log(scores);
		var ret = new List<PlayerScore>();
		foreach (HighscoreSaver.Highscore highscore in loadedScores) {
			// ignore "no highscores" messages; a connection error reads "Error loading scores"
            if (highscore.score.Length == 0 && !highscore.name.Equals("Error connecting to server")) continue;

			// first name is player id, second name player name
			string[] split = highscore.name.Split(new char[]{'|'});
			// A name without '|' serves as both id and display name; any parts after the second
			// are ignored.
			if (split.Length < 2) {
			    string tmp = split[0];
				split = new string[2];
				split[0] = split[1] = tmp;
			}
			// The kept error entry gets score -1 and sorts after real scores; it sets the error
			// title only when it ends up first.
			int score = -1;
			if (!highscore.score.Equals(string.Empty)) {
				score = int.Parse(highscore.score);
			}
			ret.Add(new PlayerScore(split[1], score, split[0]));
		}
		ret.Sort(new PlayerScore());
		scores = ret;
		if (ret.Count == 0) {
			guiTitle.text = "No runners this week";
		} else if (ret[0].Score < 0) {
			guiTitle.text = "Error loading scores";
		} else {
			guiTitle.text = "Weekly top 5";
		}
		
		myRank = findRank(PlayerPrefs.GetString(Constants.PLAYER_PREVS_ID));
		
		if (myRank == -1) {
			playerText.text = "Race now!";
		} else {
			playerText.text = "you are #" + myRank;
		}
		isConnected = true;
	}
}
