/*
 * Shows the daily-challenge game-over panel and keeps the player's best score for the current day.
 * The base class fills curScore, myRank, errMsg and betterThanPercent, then calls updateRank.
 * updateRank resets the stored daily best when the last recorded daily run was on an earlier
 * calendar day, raises the best when this run matches or beats it, and stores a trophy index.
 * OnGUI reads those fields every frame, so the rank and best-today labels show placeholders until
 * the load result arrives.
 */
using System;
using Assets.GalvaTix.scripts;
using Assets.GalvaTix.scripts.gui;
using UnityEngine;

public class DailyGameOverScreen : GameOverScreen
{
    private const string LOG_PREFIX = "[ScoreHandler]: ";

    private GUIStyle titleStyle;

    private GUIStyle nameStyle;
    private GUIStyle countStyle;
    /// <summary>
    /// Stays -1 until updateRank runs; until then OnGUI shows "..." because myRank is also still
    /// -1.
    /// </summary>
    private int personalDailyHighscore = -1;

    public Rect trophyPosition;
    public Texture[] trophies = new Texture[4];
    /// <summary>
    /// Index into trophies; 3 is used until a saved trophy or a rank result replaces it.
    /// </summary>
    private int currentTrophy = 3;

    public void Start()
    {
        // base.Start runs first because it assigns skin, which the GetStyle calls below read.
        base.Start();
        titleStyle = skin.GetStyle("Header");
        nameStyle = skin.GetStyle("PlayerName");
        countStyle = skin.GetStyle("Count");

        if (PlayerPrefs.HasKey(Constants.PLAYER_PREVS_CURRENT_TROPHY))
        {
            currentTrophy = PlayerPrefs.GetInt(Constants.PLAYER_PREVS_CURRENT_TROPHY);
            Debug.LogWarning("Setting currenttrophy to " + currentTrophy + " in start");
        }

        // The inspector value holds screen fractions and is overwritten with pixels, so this
        // conversion must happen only once per instance or the rect would be scaled twice.
        trophyPosition = getResRect(trophyPosition);
    }

    /// <summary>
    /// Turns a rect given as screen fractions from the bottom-left into GUI pixels from the
    /// top-left. For example, on a 1000x500 screen (0.1, 0.2, 0.3, 0.4) gives x 100, y
    /// (1-0.2-0.4)*500 = 200, width 300 and height 200.
    /// </summary>
    protected Rect getResRect(Rect r)
    {
        return new Rect(r.x*Screen.width, (1.0f - r.y - r.height)*Screen.height, r.width*Screen.width,
                        r.height*Screen.height);
    }

    private void OnGUI()
    {
        if (activated)
        {
            // currentTrophy must stay within 0..3 to index the four textures.
            GUI.Box(trophyPosition, trophies[currentTrophy], skin.GetStyle("GameOverTrophy"));
            GUILayout.BeginVertical(GUILayout.Height(Screen.height), GUILayout.Width(Screen.width));
            GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.05f));
            GUILayout.Label("Game Over!", titleStyle);

            GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.05f));

            GUILayout.BeginHorizontal(GUILayout.Height(ScreenHelper.PercentageToPixelHeight(0.6f)));
            GUILayout.Space(ScreenHelper.PercentageToPixelWidth(0.1f));
            GUILayout.BeginVertical(GUILayout.Width(ScreenHelper.PercentageToPixelWidth(0.25f)));
            GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.2f));
            GUILayout.Label(curScore + "m", skin.GetStyle("CellLeft"));
            GUILayout.EndVertical();
            GUILayout.BeginVertical(GUILayout.Width(ScreenHelper.PercentageToPixelWidth(0.3f)));
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label("currently winning", skin.GetStyle("SmallerCentered"));
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
            GUILayout.BeginVertical(GUILayout.Width(ScreenHelper.PercentageToPixelWidth(0.25f)));
            GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.175f));
            // A myRank of -1 (still loading) or 0 keeps this placeholder; -2 means the status
            // reported an error and errMsg is shown instead.
            string rankText = "connecting...";

            if (myRank == -2)
            {
                rankText = errMsg;
            }
            else if (myRank > 0)
            {
                rankText = "Better than " + (myRank != -2
                                                 ? (betterThanPercent + "%")
                                                 : string.Empty);
            }

            GUILayout.Label(rankText, skin.GetStyle("SmallerRight"),
                            GUILayout.Width(ScreenHelper.PercentageToPixelWidth(0.3f)));
            GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.05f));
            // personalDailyHighscore is only meaningful once updateRank has run, which happens
            // after myRank leaves -1.
            GUILayout.Label("Your best today: " + (myRank == -1 ? "..." : personalDailyHighscore + "m"), skin.GetStyle("SmallerRight"), GUILayout.Width(ScreenHelper.PercentageToPixelWidth(0.3f)));
            GUILayout.EndHorizontal();
            GUILayout.Space(ScreenHelper.PercentageToPixelWidth(0.1f));
            GUILayout.EndHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
        }
    }

    protected override void updateRank(int percentage, int score)
    {
        // When the last daily save was on an earlier day, the stored daily best is replaced by
        // this run's score.
        if (PlayerPrefs.HasKey(Constants.PLAYER_PREVS_LAST_DAILY))
        {
            string lastDateString = PlayerPrefs.GetString(Constants.PLAYER_PREVS_LAST_DAILY);
            // Parsed with the current culture, so it relies on the format written by the SetString
            // call below under the same culture.
            DateTime lastTime = DateTime.Parse(lastDateString);
            TimeSpan diff = DateTime.Now.Date.Subtract(lastTime.Date);
            // diff.Days counts calendar days, so the first run after midnight resets the daily
            // best.
            if (diff.Days > 0)
            {
                PlayerPrefs.SetInt(Constants.PLAYER_PREVS_DAILY_HIGHSCORES, score);
                personalDailyHighscore = score;
                updatePlayerPrefs(percentage, score);
            }
        }
        
        // Written after the day check, so the next run compares its date against this run's.
        PlayerPrefs.SetString(Constants.PLAYER_PREVS_LAST_DAILY, DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());

        if (PlayerPrefs.HasKey(Constants.PLAYER_PREVS_DAILY_HIGHSCORES))
        {
            // Re-read so the field matches the stored value whether or not the reset above ran.
            personalDailyHighscore = PlayerPrefs.GetInt(Constants.PLAYER_PREVS_DAILY_HIGHSCORES);
        }

        updatePlayerPrefs(percentage, score);
    }

    /// <summary>
    /// A tie also rewrites the stored best; for example, a best of 120 and a score of 120 store 120
    /// again.
    /// </summary>
    private void updatePlayerPrefs(int percentage, int score)
    {
        if (personalDailyHighscore <= score)
        {
            PlayerPrefs.SetInt(Constants.PLAYER_PREVS_DAILY_HIGHSCORES, score);
            personalDailyHighscore = score;
        }

        // The saved trophy, which Start reads back on the next load, is derived from the daily
        // best. The trophy shown now is computed from this run's percentage instead.
        PlayerPrefs.SetInt(Constants.PLAYER_PREVS_CURRENT_TROPHY, ScoreHelper.Trophy(personalDailyHighscore));
        
        Debug.LogWarning("Getting trophy: " + personalDailyHighscore + " " + getPercentage(personalDailyHighscore));
        currentTrophy = ScoreHelper.Trophy(percentage);
        Debug.LogWarning("Setting currenttrophy to " + personalDailyHighscore + ":" + score + " in updateplayerprefs");
    }
}
