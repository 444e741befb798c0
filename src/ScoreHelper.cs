using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Assets.GalvaTix.scripts;

/// <summary>
/// Static helpers that turn a downloaded highscore list into the player's rank, percentile and
/// trophy.
/// </summary>
public class ScoreHelper
{
    /// <summary>
    /// Calculates the position, trophy and score of the player based on the current score.
    /// </summary>
    /// <param name='loadedScores'>
    /// Loaded highscore list to compare with.
    /// </param>
    /// <param name='curScore'>
    /// Current score.
    /// </param>
    public static Status CalculateStatus (List<HighscoreSaver.Highscore> loadedScores, int curScore)
    {
        List<PlayerScore> scores = new List<PlayerScore>();
        string errorMsg = string.Empty;
        bool withoutScore = false;
        // Entries with an empty score are status messages, not scores; only the two known texts
        // are recognised, any other message entry is dropped silently.
        foreach (HighscoreSaver.Highscore highscore in loadedScores) {
            if (highscore.score.Length == 0) {
                if (highscore.name.Equals("Error connecting to server")) {
                    errorMsg = highscore.name;
                } else if (highscore.name.Equals("No highscores yet")) {
                    withoutScore = true;
                    errorMsg = highscore.name;
                }
            } else {
                // The server percentage is a fraction parsed with the invariant culture so a
                // comma-decimal locale still reads it; 0.873 becomes 87 after the int cast.
                float percent = float.Parse(highscore.percentage, CultureInfo.InvariantCulture)*100;
                scores.Add(new PlayerScore(highscore.name, int.Parse(highscore.score), (int)percent));
            }
        }
        //sort scores descending and get percentiles
        scores.Sort(new PlayerScore());
        int position = -1;
        int percentage = 0;
        if (errorMsg.Length == 0) {
            //everything went well so far
            position = 1;
            // Rank is one plus the number of entries scoring strictly more; a tie takes the better
            // rank. If every listed score is higher, percentage stays 0 and rank is Count + 1.
            foreach (PlayerScore player in scores) {
                if (player.Score <= curScore) {
                    percentage = player.Percentage;
                    break;
                }
                position++;
            }
        } else {
            // Any message entry, even "No highscores yet", gives rank -2 and marks the status as
            // not OK.
            position = -2; // == error
        }

        // With no highscores yet the reported percentage is forced to 100, but the trophy still
        // comes from the computed percentage, so it is idle (3).
        return new Status(position, curScore, withoutScore ? 100 : percentage, Trophy(percentage), scores, errorMsg.Length != 0, errorMsg);
    }
	
    /// <summary>
    /// Trophy values as Trophy returns them.
    /// </summary>
    public enum TrophyColours { GOLD, SILVER, BRONCE }

    /// <summary>
    /// Calculates the trophy value.
    /// </summary>
    /// <returns>
    /// The trophy value. A value between 0 and 3, where 0 is the gold trophy and 3 is idle. 
    /// </returns>
    /// <param name='percentage'>
    /// Percentage.
    /// </param>
    public static int Trophy(int percentage)
    {
        // Thresholds are inclusive: 95 gives gold (0), 94 gives 1, 55 gives 1, 54 gives 2, 19
        // gives idle (3).
        if (percentage >= Constants.TROPHY_GOLD)
            return 0;
        else if (percentage >= Constants.TROPHY_SILVER)
            return 1;
        else if (percentage >= Constants.TROPHY_BRONZE)
            return 2;
        else
            return 3;
    }

    /// <summary>
    /// Calculates the percentage of a specific score within a specific list of player scores.
    /// </summary>
    /// <returns>
    /// The percentage.
    /// </returns>
    /// <param name='score'>
    /// Score.
    /// </param>
    /// <param name='currentList'>
    /// Current list.
    /// </param>
    public static int Percentage(int score, List<PlayerScore> currentList) {
    	if (currentList == null)
    		return 0;
		// An empty list yields 1 and a null list 0; otherwise the first entry not above the score
		// decides, so the list must already be sorted descending.
		int percentage = currentList.Count == 0?1:0;
		foreach (PlayerScore s in currentList) {
        	if (s.Score <= score) {
                percentage = s.Percentage;
                break;
            }
        }
        return percentage;
    }
    
    /// <summary>
    /// Returns whether the last played game was in the current day.
    /// </summary>
    /// <returns>
    /// true If the last game was played in the same day.
    /// </returns>
    /// <param name='lastGame'>
    /// When last game was saved.
    /// </param>
    public static bool LastGameWasToday (string lastGame)
    {
        // Parsed with the current culture, so the stored string must have been written in a
        // culture that parses back the same way.
        DateTime lastGameDate = DateTime.Parse (lastGame);
        TimeSpan diff = DateTime.Now.Subtract (lastGameDate);
        DateTime now = DateTime.Now;
        TimeSpan today = new TimeSpan (now.Hour, now.Minute, now.Second);
        // True when the time since the last game is shorter than the time elapsed since midnight,
        // i.e. the last game was after today's midnight. Example: at 10:00, a game 9 hours ago
        // counts, one 11 hours ago does not.
        return diff.Subtract (today).TotalSeconds < 0;
    }
   
    /// <summary>
    /// Returns whether the last played game was this week.
    /// </summary>
    /// <returns>
    /// true If the last game was played this week.
    /// </returns>
    /// <param name='lastGame'>
    /// When last game was saved.
    /// </param>
    public static bool LastGameWasThisWeek(string lastGame) {
    	DateTime lastGameDate = DateTime.Parse (lastGame);
    	TimeSpan diff = DateTime.Now.Date.Subtract (lastGameDate.Date);
		// DayOfWeek counts from Sunday = 0, so the week starts Sunday; on a Wednesday (3) a game
		// up to 3 calendar days back, on Sunday, counts.
		return diff.Days <= (int)DateTime.Now.DayOfWeek;
    }
    
    public static List<float> ParseTrophyList(string list) {
		List<float> ret = new List<float>();
		// Entries are separated by '|'; empty pieces from leading, trailing or doubled separators
		// are skipped.
		string[] trophies = list.Split(new char[]{'|'});
		foreach (string trophy in trophies) {
			if (trophy.Length == 0) continue;
            // Parsed with the current culture, unlike the invariant parse in CalculateStatus.
            ret.Add(float.Parse(trophy));
		}
		return ret;
    }
	
    /// <summary>
    /// Stores some status information, such as rank, score, percentage and trophy value achieved by the player in a specific score mode.
    /// </summary>
	public struct Status {
		public int Rank;		// ranking position
        public int Score;		// current score of the player
        public int Percentage;	// percentages achieved by the player
        public int Trophy;		// trophy the player should get
        public bool Error;		// did an error occur during score calculation
		public string Message;	// reason of the error
        public List<PlayerScore> List; // current list of scores
        public Status (int rank, int score, int percentage, int trophy, List<PlayerScore> list, bool error = false, string errorMessage = "")
        {
            Rank = rank;
            Score = score;
            Percentage = percentage;
            Trophy = trophy;
			Error = error;
			List = list;
			Message = errorMessage;
        }
    }
	
    /// <summary>
    /// Stores information about a player's score.
    /// </summary>
    public struct PlayerScore : IComparer<PlayerScore>
    {
        public string Player;
        public int Percentage;
        public int Score;

        public PlayerScore (string player, int score, int percentage)
        {
            Player = player;
            Score = score;
            Percentage = percentage;
        }

        /// <summary>
        /// Parameters are named in swapped order on purpose, giving a descending sort; the result
        /// is always -1, 0 or 1.
        /// </summary>
        public int Compare (PlayerScore b, PlayerScore a)
        {
            int retVal = 0;
            if (a.Score != b.Score) {
                // The difference can overflow for scores far apart in sign, which would flip the
                // sign of the result.
                retVal = (a.Score - b.Score)/Mathf.Abs (a.Score - b.Score);
            }
            return retVal;
        }
    }
}
