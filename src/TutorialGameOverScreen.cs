/*
 * Tutorial version of the game-over screen. It loads no scores and records no rank. It reads "Game
 * Over!" with a checkpoint prompt until SetFinished switches it to a congratulation and gives the
 * replay button the play texture. When the blend plane finishes fading out, it quits to the menu,
 * starts the main game once finished, or resets the level through the Resetter and fades back in.
 */
using UnityEngine;
using Assets.GalvaTix.scripts.gui;
using Assets.GalvaTix.scripts;

public class TutorialGameOverScreen : GameOverScreen
{
    private const string LOG_PREFIX = "[ScoreHandler]: ";

    private GUIStyle titleStyle;
    private GUIStyle nameStyle;
    private GUIStyle countStyle;
    public ReplayButton replayButton;
    public Texture playButtonTex;
    private bool finished = false;

    public void Start()
    {
        base.Start();
        titleStyle = skin.GetStyle("Header");
        nameStyle = skin.GetStyle("PlayerName");
        countStyle = skin.GetStyle("Count");
        this.loadScores = false;
    }

    void OnGUI()
    {
        if (activated)
        {
            GUILayout.BeginVertical(GUILayout.Height(Screen.height), GUILayout.Width(Screen.width));

            GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.05f));

            GUILayout.Label(this.finished ? "Congratulations!" : "Game Over!", titleStyle);

            GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.15f));

            GUILayout.BeginHorizontal();
            GUILayout.Space(ScreenHelper.PercentageToPixelWidth(0.2f));
            GUILayout.Label(this.finished ? "Play Game!" : "Last checkpoint?", skin.GetStyle("CellCenter"));
            GUILayout.Space(ScreenHelper.PercentageToPixelWidth(0.2f));
            GUILayout.EndHorizontal();

            GUILayout.EndVertical();
        }
    }

    public void SetFinished()
    {
        Debug.Log("Setting finished in tutorialgameoverscreen");
        this.finished = true;
        // Both textures are replaced so the play image shows with or without a connection.
        this.replayButton.buttonTex = this.replayButton.buttonTexNoConnection = this.playButtonTex;
    }

    public override void OnBlendPlaneFinished(bool blendIn)
    {
        if (!triggeredByMe)
        {
            return;
        }
        if (!blendIn)
        {
            if (quitOnPost)
            {
                BlendPlane.GetInstance().Unregister(this);
                Application.LoadLevel(Constants.SCENE_MENU);
            }
            else
            {
                if (this.finished)
                {
                    Debug.LogWarning("Blendplane finished, loading game from tutorial");
                    BlendPlane.GetInstance().Unregister(this);
                    Application.LoadLevel(Constants.SCENE_GAME);
                }
                else
                {
                    // Before the tutorial is finished, a fade-out restarts the level from its
                    // reset state and the BlendIn below fades it back in; this screen stays
                    // registered to receive the end of that fade-in.
                    Resetter.GetInstance().Reset();
                }
                BlendPlane.GetInstance().BlendIn();
            }
        }
        else
        {
            // Once a fade-in completes, this screen stops listening to the blend plane.
            BlendPlane.GetInstance().Unregister(this);
        }
    }

    /// <summary>
    /// Left empty so the tutorial stores no rank or highscore.
    /// </summary>
    protected override void updateRank(int percentage, int score)
    {
    }
}
