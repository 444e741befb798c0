/*
 * Watches for the player's death, scores the run and drives the highscore round trip for a
 * game-over screen. Update activates once per run: activate converts the player's x position to a
 * score, saves a new personal best and asks HighscoreSaver for the week's or the day's scores.
 * OnHighscoreLoaded fills the rank fields, lets the subclass record them through updateRank, then
 * posts the score. EndGame blends the screen out and either loads the menu or resets the scene.
 * Reset clears the flags so the next death activates the screen again.
 */
using System;
using System.Collections.Generic;
using Assets.GalvaTix.scripts;
using Assets.GalvaTix.scripts.interfaces;
using UnityEngine;
using ScreenHelper = Assets.GalvaTix.scripts.gui.ScreenHelper;

public abstract class GameOverScreen : MonoBehaviour, BlendPlane.BlendPlaneReadyListener, Resettable
{

    private Player player;
    public MeshRenderer blendPlane;

    private string playerName = string.Empty;
    protected bool isConnected = false, isPosting = false, activated = false, quitOnPost = false;
    /// <summary>
    /// A previousBest of -1 means no stored best, so any non-negative score beats it; a myRank of
    /// -1 means no load result yet.
    /// </summary>
    protected int curScore, previousBest = -1, myRank = -1;
    protected int betterThanPercent = 0;
    protected bool beatLast = false;
    protected string errMsg = string.Empty;

    private float entryTimer;
    private bool entryFinished;

    protected List<ScoreHelper.PlayerScore> scores = new List<ScoreHelper.PlayerScore>();

    protected bool loadScores = true;

    protected GUISkin skin;
    private ScoreHelper.Status currentStatus;

    private void activate()
    {
        blendPlane.enabled = true;

        // The score is the player's x position shifted by an offset and then scaled; the int cast
        // truncates it toward zero.
        curScore = (int) ((player.transform.position.x + Constants.DISTANCE_SCORE_OFFSET)*Constants.DISTANCE_SCORE_MULTIPLIER);
        if (curScore > previousBest)
        {
            PlayerPrefs.SetInt(Constants.PLAYER_PREVS_PERSONAL_HIGHSCORE, curScore);
            previousBest = curScore;
            beatLast = true;
        }
        activated = true;

        // DayOfWeek counts from Sunday as 0, so on a Wednesday the weekly window is 3 days. The
        // daily window is the time since midnight; for example, 14:30:05 gives 14h 30m 5s.
        TimeSpan todayDuration = TimeSpan.FromDays((int) DateTime.Now.DayOfWeek);
        bool isDaily = Application.loadedLevel == Constants.SCENE_DAILY;
        if (isDaily)
        {
            todayDuration = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
        }
        if (loadScores)
        {
            HighscoreSaver.LoadScores(this, todayDuration, isDaily);
        }
    }

    public void postScore()
    {
        isPosting = true;
        Debug.Log("posting score: " + curScore);
        HighscoreSaver.PostScore(this,
                                 PlayerPrefs.GetString(Constants.PLAYER_PREVS_ID) + "|" + PlayerPrefs.GetString(Constants.PLAYER_PREVS_SETTINGS_NAME),
                                 (string.Empty + curScore), Application.loadedLevel == Constants.SCENE_DAILY);
    }

    public bool IsActive
    {
        get { return activated; }
    }
    
    public bool IsConnected
    {
        get { return isConnected; }
    }

    public void Start()
    {
        Resetter.GetInstance().Register(this);
        blendPlane.enabled = false;

        player = Player.GetInstance();

        skin = SkinProvider.Instance.Skin;

        if (PlayerPrefs.HasKey(Constants.PLAYER_PREVS_PERSONAL_HIGHSCORE))
        {
            previousBest = PlayerPrefs.GetInt(Constants.PLAYER_PREVS_PERSONAL_HIGHSCORE);
        }
    }

    private void Update()
    {
        // The activated check makes activate run once per death; Reset clears it for the next run.
        if (player.IsDead && !activated)
        {
            activate();
            return;
        }
    }

    public void Reset()
    {
        isPosting = false;
        isConnected = false;
        activated = false;
        myRank = -1;
        blendPlane.enabled = false;
        beatLast = false;
    }

    public void OnHighscoreLoaded(List<HighscoreSaver.Highscore> loadedScores)
    {
        // These fields are set before updateRank because subclasses read them there, and the score
        // is posted only after this ranking.
        currentStatus = ScoreHelper.CalculateStatus(loadedScores, curScore);
        isConnected = !currentStatus.Error;
        myRank = currentStatus.Rank;
        errMsg = currentStatus.Message;
        betterThanPercent = currentStatus.Percentage;
        Debug.LogWarning(errMsg + " - Better than " + betterThanPercent);
        updateRank(currentStatus.Percentage, curScore);

        postScore();
    }

    protected abstract void updateRank(int percentage, int score);

    /// <summary>
    /// Ranks a score against the list from the last load result.
    /// </summary>
    protected int getPercentage(int score)
    {
        return ScoreHelper.Percentage(score, currentStatus.List);
    }

    public void OnHighscorePosted()
    {
    }

    public void EndGame(bool backToMenu = false)
    {
        Debug.Log("Ending game, back to menu? " + backToMenu);
        quitOnPost = backToMenu;
        // Without a blend plane the switch happens at once, with no fade.
        if (BlendPlane.GetInstance() != null)
        {
            BlendPlane.GetInstance().Register(this);
            BlendPlane.GetInstance().BlendOut();
        }
        else
        {
            if (quitOnPost)
            {
                Application.LoadLevel(Constants.SCENE_MENU);
            }
            else
            {
                Resetter.GetInstance().Reset();
            }
        }
        // triggeredByMe lets OnBlendPlaneFinished ignore blends this screen did not start.
        triggeredByMe = true;
    }

    protected bool triggeredByMe;

    /// <summary>
    /// When a blend-out finishes, this loads the menu or resets and blends back in; when the
    /// following blend-in finishes, it unregisters.
    /// </summary>
    public virtual void OnBlendPlaneFinished(bool blendIn)
    {
        if (!triggeredByMe)
        {
            return;
        }
        if (!blendIn)
        {
            if (quitOnPost)
            {
                Application.LoadLevel(Constants.SCENE_MENU);
            }
            else
            {
                Resetter.GetInstance().Reset();
                BlendPlane.GetInstance().BlendIn();
            }
        }
        else
        {
            BlendPlane.GetInstance().Unregister(this);
        }
    }
}
