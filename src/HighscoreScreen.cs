/*
 * Shows a scrollable highscore panel with the player's best, daily trophy counts, and the weekly
 * and daily top five. The class is itself a Button covering the panel: drags move boxHeight
 * directly, and releasing hands the last drag delta to a velocity that Update decays. OnGUI draws
 * everything inside an area offset by boxHeight. Start requests the weekly scores and reads the
 * personal best and trophy list from PlayerPrefs. UpdateScores turns loaded entries into at most
 * five rows and grows the scrollable height, and Enable and Disable swap which buttons are active.
 */
using System;
using System.Collections.Generic;
using Assets.GalvaTix.scripts;
using Assets.GalvaTix.scripts.gui;
using UnityEngine;

public class HighscoreScreen : Button
{
    public Button[] buttonsToDisable;
    public Button[] buttonsToEnable;
    /// <summary>
    /// Its Enabled flag is cleared when a drag starts and set again on release, both applied in
    /// Update.
    /// </summary>
    public Button notifyOnScroll;
    public float boxHeight;
    /// <summary>
    /// Momentum in pixels per frame, subtracted from boxHeight on every Update.
    /// </summary>
    private float velocity;
    /// <summary>
    /// The last drag delta, kept so release can turn it into momentum.
    /// </summary>
    private float curVeloc;
    /// <summary>
    /// Null until filled, which drawBest shows as "No connection!".
    /// </summary>
    private SimpleScore[] dailyScores;
    private SimpleScore[] weeklyScores;
    private float highscoreAreaHeight;
    /// <summary>
    /// Requests set by the button callbacks, applied and cleared in the next Update.
    /// </summary>
    private bool setButtonDisabled;
    private bool setButtonEnabled;

    private string tempName = string.Empty;
    private float volume = 1.0f;

    private string debugText = "emptyDebugState";
    private int myBest = -1;
    /// <summary>
    /// Gold, silver and bronze counts, in the order drawTrophies shows them.
    /// </summary>
    private int[] trophies = new int[3];

    public bool IsEnabled
    {
        get { return enabled; }
    }

    private void OnGUI()
    {
        if (!enabled)
        {
           return; 
        }

        // boxHeight is at most 0, so scrolling moves the area up past the top of the screen.
        GUILayout.BeginArea(new Rect(10, boxHeight, Screen.width - 20, highscoreAreaHeight));
        GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.05f));
        GUILayout.Label("My Highscores", guiSkin.GetStyle("MenuHeader"));
        GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.05f));
        drawBest();
        GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.05f));
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label("DAILY CHALLENGE", guiSkin.GetStyle("CellCenter"));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.05f));
        drawTrophies();
        GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.1f));

        GUILayout.Label("Weekly Highscores", guiSkin.GetStyle("MenuHeader"));
        GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.05f));
        drawBest(weeklyScores);
        
        GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.1f));
        GUILayout.Label("Daily Highscores", guiSkin.GetStyle("MenuHeader"));
        GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.05f));
        // Only UpdateScores with weekly false fills dailyScores; until then this reads "No
        // connection!".
        drawBest(dailyScores);
        GUILayout.EndArea();
    }

    private struct SimpleScore
    {
        public int Rank;
        public string Name;
        public string Id;
        public int Score;

        public SimpleScore(int rank, string name, string id, int score)
        {
            Rank = rank;
            Name = name;
            Id = id;
            Score = score;
        }
    }

    /// <summary>
    /// A null array means no load result and an empty one means no entries. The placeholder row
    /// passes -1, so its rank and score cells stay blank.
    /// </summary>
    private void drawBest(SimpleScore[] scores)
    {
        if (scores == null)
        {
            writeScoreLine(-1, "No connection!", -1);
        }
        else if (scores.Length == 0)
        {
            writeScoreLine(-1, "No scores yet!", -1);
        }
        else
        {
            for (int i = 0; i < scores.Length; i++)
            {
                SimpleScore score = scores[i];
                string playerId = PlayerPrefs.GetString(Constants.PLAYER_PREVS_ID);
                // The row whose id matches the stored player id is drawn highlighted.
                writeScoreLine(score.Rank, score.Name, score.Score, playerId.Equals(score.Id));
            }
        }
    }

    /// <summary>
    /// A rank or score below 1 is drawn blank. Outer 12% margins surround an inner group with 8%
    /// padding, and only that inner group gets the highlight style for the player's own row.
    /// </summary>
    private void writeScoreLine(int rank, string name, int score, bool isSelf = false)
    {
        string rankString = rank + ".";
        string scoreString = string.Empty + score;
        GUILayout.BeginHorizontal();
        float selfMargin = 0.12f;
        float margin = 0.2f-selfMargin;
        GUILayout.Space(ScreenHelper.PercentageToPixelWidth(selfMargin));
        if (rank < 1)
        {
            rankString = string.Empty;
        }
        if (score < 1)
        {
            scoreString = string.Empty;
        }
        if (isSelf)
        {
            GUILayout.BeginHorizontal(guiSkin.GetStyle("Highlight"));
        }
        else
        {
            GUILayout.BeginHorizontal();
        }
        // The tint from setGUIColor is undone before the right padding, so it colours only the
        // rank, name and score.
        Color c = GUI.color;
        setGUIColor(rank);
        GUILayout.Space(ScreenHelper.PercentageToPixelWidth(margin));
        GUILayout.Label(rankString, guiSkin.GetStyle("CellLeft"),
                        GUILayout.Width(ScreenHelper.PercentageToPixelWidth(0.02f)));

        GUILayout.Space(ScreenHelper.PercentageToPixelWidth(0.1f));
        GUILayout.Label(name, guiSkin.GetStyle("CellCenter"));
        GUILayout.FlexibleSpace();
        GUILayout.Label(scoreString, guiSkin.GetStyle("CellRight"), GUILayout.Width(ScreenHelper.PercentageToPixelWidth(0.1f)));
        GUI.color = c;
        GUILayout.Space(ScreenHelper.PercentageToPixelWidth(margin));
        GUILayout.EndHorizontal();
        GUILayout.Space(ScreenHelper.PercentageToPixelWidth(selfMargin));
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Ranks 1, 2 and 3 get yellow, a pale blue and a bronze tone; every other rank, including the
    /// -1 placeholder, is white.
    /// </summary>
    private static void setGUIColor(int rank)
    {
        switch (rank)
        {
            case 1:
                GUI.color = Color.yellow;
                break;
            case 2:
                GUI.color = new Color(0.8f, 0.8f, 1.0f);
                break;
            case 3:
                GUI.color = new Color(0.8f, 0.6f, 0.2f);
                break;
            default:
                GUI.color = Color.white;
                break;
        }
    }

    private void drawBest()
    {
        GUILayout.BeginHorizontal();
        GUILayout.Space(ScreenHelper.PercentageToPixelWidth(0.3f));
        GUILayout.Label("Best:", guiSkin.GetStyle("CellLeft"));
        GUILayout.FlexibleSpace();
        // A best of 0 or less, including the -1 default when nothing is stored, shows "Play now!".
        GUILayout.Label(myBest > 0 ? (string.Empty + myBest) : "Play now!",
                        guiSkin.GetStyle("CellRight"));
        GUILayout.Space(ScreenHelper.PercentageToPixelWidth(0.3f));
        GUILayout.EndHorizontal();
    }

    private void drawTrophies()
    {
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Box(string.Empty, guiSkin.GetStyle("TrophyGold"));
        GUILayout.Space(ScreenHelper.PercentageToPixelWidth(0.01f));
        GUILayout.Label("x " + trophies[0], guiSkin.GetStyle("NameLabel"));
        GUILayout.Space(ScreenHelper.PercentageToPixelWidth(0.01f));
        GUILayout.Box(string.Empty, guiSkin.GetStyle("TrophySilver"));
        GUILayout.Space(ScreenHelper.PercentageToPixelWidth(0.01f));
        GUILayout.Label("x " + trophies[1], guiSkin.GetStyle("NameLabel"));
        GUILayout.Space(ScreenHelper.PercentageToPixelWidth(0.01f));
        GUILayout.Box(string.Empty, guiSkin.GetStyle("TrophyBronce"));
        GUILayout.Space(ScreenHelper.PercentageToPixelWidth(0.01f));
        GUILayout.Label("x " + trophies[2], guiSkin.GetStyle("NameLabel"));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }

    // Use this for initialization
    private void Start()
    {
        base.Start();
        // Starts hidden after the base setup; Enable shows it.
        enabled = false;
        guiSkin = SkinProvider.Instance.Skin;
        foreach (Button b in buttonsToEnable)
        {
            b.Enabled = false;
        }
        GUITexture backgroundTexture = GetComponent<GUITexture>();
        backgroundTexture.enabled = false;
        backgroundTexture.pixelInset = new Rect(Screen.width/2f, Screen.height/2f, 0, 0);
        backgroundTexture.color = new Color(backgroundTexture.color.r, backgroundTexture.color.g,
                                            backgroundTexture.color.b, 0.4f);
        // The window is the number of days since Sunday. The result is handled by
        // OnHighscoreLoaded, which stores it as the weekly list.
        HighscoreSaver.LoadScores(this, TimeSpan.FromDays((int) DateTime.Now.DayOfWeek));
        if (PlayerPrefs.HasKey(Constants.PLAYER_PREVS_PERSONAL_HIGHSCORE))
        {
            myBest = PlayerPrefs.GetInt(Constants.PLAYER_PREVS_PERSONAL_HIGHSCORE);
        }
        // The scrollable height starts at 1.4 screen heights, and UpdateScores adds to it.
        highscoreAreaHeight = Screen.height*1.4f;
        UpdateTrophies();
    }

    private void Update()
    {
        // The disable request is applied only once the button is no longer touched; because both
        // flags are cleared just below, a request made while it is touched is dropped.
        if (setButtonDisabled && !notifyOnScroll.IsTouched)
        {
            notifyOnScroll.Enabled = false;
        }
        if (setButtonEnabled)
        {
            notifyOnScroll.Enabled = true;
        }
        setButtonEnabled = setButtonDisabled = false;
        if (Input.GetKey(KeyCode.Escape))
        {
            Disable();
            return;
        }
        // For example, with a deltaTime of 0.05 the lerp factor is 0.1, so a velocity of 10 drops
        // to 9 this frame.
        velocity = Mathf.Lerp(velocity, 0, Time.deltaTime*2);

        // Clamped between -0.4 area heights and 0; with an area of 1120 pixels, the panel scrolls
        // at most 448 pixels up.
        boxHeight = Mathf.Clamp(boxHeight - velocity, highscoreAreaHeight * -0.4f, 0);
    }

    public void Enable()
    {
        switchState(true);
    }

    public void Disable()
    {
        switchState(false);
    }

    /// <summary>
    /// Opening disables buttonsToDisable and enables buttonsToEnable, and closing does the reverse;
    /// the background follows the panel.
    /// </summary>
    private void switchState(bool enabled)
    {
        this.enabled = enabled;
        foreach (Button b in buttonsToDisable)
        {
            b.Enabled = !enabled;
        }

        foreach (Button b in buttonsToEnable)
        {
            b.Enabled = enabled;
        }

        GetComponent<GUITexture>().enabled = enabled;
    }

    protected override void onButtonDown()
    {
        setButtonDisabled = true;
    }

    protected override void onButtonUp()
    {
        // The last move delta becomes the momentum, so a quick flick keeps scrolling after
        // release.
        velocity = curVeloc;
        setButtonEnabled = true;
    }

    protected override void onButtonPressed()
    {
    }

    protected override void onButtonMove(Vector2 vec)
    {
        curVeloc = vec.y;
        // Drag deltas are scaled by 5, so a delta of 4 moves the panel 20 pixels, within the same
        // clamp as Update.
        boxHeight = Mathf.Clamp(boxHeight - vec.y*5, highscoreAreaHeight*-0.4f, 0);
    }

    public void OnHighscoreLoaded(List<HighscoreSaver.Highscore> list)
    {
        // A score of 0 is passed because only the list is needed here, not a rank.
        ScoreHelper.Status status = ScoreHelper.CalculateStatus(list, 0);
        // A failed load leaves the list null, which reads "No connection!".
        if (!status.Message.Equals("Error connecting to server"))
            UpdateScores(status.List, true);
    }

    public void UpdateScores(List<ScoreHelper.PlayerScore> top5, bool weekly)
    {
        SimpleScore[] scores;
        if (weekly)
        {
            // At most five rows are kept; for example, 8 entries give 5 rows.
            weeklyScores = new SimpleScore[top5.Count > 5 ? 5 : top5.Count];
            scores = weeklyScores;
        }
        else
        {
            dailyScores = new SimpleScore[top5.Count > 5 ? 5 : top5.Count];
            scores = dailyScores;
        }
        for (int i = 0; i < 5 && i < top5.Count; i++)
        {
            string[] split = top5[i].Player.Split('|');
            // Each player key is "id|name". The rank comes from the list position plus one, so the
            // rows follow the list's order.
            scores[i] = new SimpleScore(i + 1, split[1], split[0], top5[i].Score);
            DebugGuiText.LogLine(Time.time+": [HighscoreScreen] received score: " + (i + 1) + " " + split[1] + " " +
                                 top5[i].Score);
        }

        // Each call adds 0.2 screen heights per entry in top5, counted before the cap. So 8
        // entries add 1.6 screen heights, and repeated calls keep adding.
        highscoreAreaHeight += ScreenHelper.PercentageToPixelHeight(0.2f*top5.Count);
    }

    public void UpdateTrophies()
    {
        List<float> dailyList = ScoreHelper.ParseTrophyList(PlayerPrefs.GetString(Constants.PLAYER_PREVS_TROPHY_LIST));
        int gold = 0;
        int silver = 0;
        int bronce = 0;
        foreach (float f in dailyList)
        {
            // Stored values are fractions, scaled to whole percent before mapping; for example,
            // 0.875 becomes 87. Results other than the three colours are not counted.
            switch (ScoreHelper.Trophy((int)(f*100)))
            {
                case (int) ScoreHelper.TrophyColours.GOLD:
                    gold++;
                    break;
                case (int) ScoreHelper.TrophyColours.SILVER:
                    silver++;
                    break;
                case (int) ScoreHelper.TrophyColours.BRONCE:
                    bronce++;
                    break;
            }
        }
        trophies[0] = gold;
        trophies[1] = silver;
        trophies[2] = bronce;
    }
}
