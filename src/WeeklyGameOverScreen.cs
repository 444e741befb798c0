/*
 * Weekly version of the game-over screen. It shows the run's score in metres, a record notice when
 * beatLast is set, and a rank and status line derived from myRank and errMsg. updateRank keeps a
 * personal weekly best in PlayerPrefs next to the time of the last weekly game, and starts the
 * best anew when that last game fell outside the current week.
 */
using UnityEngine;
using Assets.GalvaTix.scripts;
using Assets.GalvaTix.scripts.gui;

public class WeeklyGameOverScreen : GameOverScreen
{
    private const string LOG_PREFIX = "[ScoreHandler]: ";

    private GUIStyle titleStyle;
    private GUIStyle nameStyle;
    private GUIStyle countStyle;
    private int personalWeeklyHighscore = -1;

    public void Start()
    {
        base.Start();
        titleStyle = skin.GetStyle("Header");
        nameStyle = skin.GetStyle("PlayerName");
        countStyle = skin.GetStyle("Count");
    }

    void OnGUI()
    {
        if (activated)
        {
            GUILayout.BeginVertical(GUILayout.Height(Screen.height), GUILayout.Width(Screen.width));

            GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.05f));

            GUILayout.Label("Game Over!", titleStyle);
            if (beatLast)
            {
                GUILayout.Label("New Record!", skin.GetStyle("CellCenter"));
            }
            else
            {
                GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.05f));
            }

            float leftMargin = 0.2f;
            float rightMargin = 0.2f;

            GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.05f));

            GUILayout.BeginHorizontal();
            GUILayout.Space(ScreenHelper.PercentageToPixelWidth(leftMargin));
            GUILayout.Label(curScore + "m", skin.GetStyle("CellLeft"));
            GUILayout.FlexibleSpace();
            string rank = "...";
            // myRank -2 carries an error in errMsg; the "no highscores yet" message, compared
            // case-insensitively, means this score is the first, so it shows as rank 1.
            if (myRank == -2 && errMsg.ToLower().Equals("no highscores yet"))
            {
                rank = "rank 1";
            }
            else if (myRank > 0)
            {
                rank = "rank " + myRank;
            }
            GUILayout.Label(rank, skin.GetStyle("CellRight"));
            GUILayout.Space(ScreenHelper.PercentageToPixelWidth(rightMargin));
            GUILayout.EndHorizontal();

            // Status stays "Connecting..." while myRank is neither -2 nor positive and clears once
            // a rank or the first-score case arrives; any other error shows errMsg itself.
            string status = "Connecting...";
            if (myRank == -2)
            {
                if (errMsg.ToLower().Equals("no highscores yet"))
                {
                    status = string.Empty;
                }
                else
                {
                    status = errMsg;
                }
            }
            else if (myRank > 0)
            {
                status = string.Empty;
            }
            GUILayout.Label(status, skin.GetStyle("CellCenter"));
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
        }
    }

    protected override void updateRank(int percentage, int score)
    {
        if (PlayerPrefs.HasKey(Constants.PLAYER_PREVS_LAST_WEEKLY))
        {
            string lastHighscore = PlayerPrefs.GetString(Constants.PLAYER_PREVS_LAST_WEEKLY);
            // A weekly best from an earlier week is overwritten by this score, so a score of 300
            // replaces last week's 900.
            if (!ScoreHelper.LastGameWasThisWeek(lastHighscore))
            {
                PlayerPrefs.SetInt(Constants.PLAYER_PREVS_WEEKLY_HIGHSCORES, score);
                this.personalWeeklyHighscore = score; // for this session reset value as well
                this.updatePlayerPrefs(percentage, score);
            }
        }
        // The timestamp is written after the week check, so the check always compares against the
        // previous weekly game.
        PlayerPrefs.SetString(Constants.PLAYER_PREVS_LAST_WEEKLY, System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString());

        if (PlayerPrefs.HasKey(Constants.PLAYER_PREVS_WEEKLY_HIGHSCORES))
        {
            personalWeeklyHighscore = PlayerPrefs.GetInt(Constants.PLAYER_PREVS_WEEKLY_HIGHSCORES);
        }
        // Keeps the larger of the stored best and this score: with 500 stored this week, 300
        // leaves 500 while 700 stores 700.
        this.updatePlayerPrefs(percentage, score);
    }

    private void updatePlayerPrefs(int percentage, int score)
    {
        if (personalWeeklyHighscore <= score)
        {
            PlayerPrefs.SetInt(Constants.PLAYER_PREVS_WEEKLY_HIGHSCORES, score);
            personalWeeklyHighscore = score;
        }
    }

}
