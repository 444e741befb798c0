/*
 * Shows a pause overlay that is itself a Button, registered for input only while the game is
 * paused. If the app is paused during a live run, OnApplicationPause stops time, mutes audio and
 * registers the button for input. Resuming the app restores the volume, but the game stays frozen
 * until the player taps; onButtonUp then restores time and unregisters.
 */
using Assets.GalvaTix.scripts;
using Assets.GalvaTix.scripts.gui;
using UnityEngine;

public class PauseScreen : Button
{
    private GUISkin skin;
    private bool isRegistered;
    private bool isPaused;
    private GUIStyle textStyle;

    private GameState state;

    // Use this for initialization

    private void Start()
    {
        base.Start();
        skin = SkinProvider.Instance.Skin;
        textStyle = skin.GetStyle("Header");
        // Taps are ignored until a pause registers this button again.
        InputController.GetInstance().Unregister(this);
    }


    public bool IsActive
    {
        get { return isPaused; }
    }

    private void OnGUI()
    {
        base.OnGUI();
        if (isPaused)
        {
            GUILayout.BeginVertical(GUILayout.Height(Screen.height), GUILayout.Width(Screen.width));
            GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.45f));
            GUILayout.BeginHorizontal(GUILayout.Height(ScreenHelper.PercentageToPixelHeight(0.6f)));
            GUILayout.FlexibleSpace();
            GUILayout.Label("tap to continue", textStyle);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
        }
    }

    public void OnApplicationPause(bool pause)
    {
        // A pause after the player has died does not freeze the game, so the game-over flow keeps
        // running.
        if (pause && !Player.GetInstance().IsDead)
        {
            isPaused = true;
            Time.timeScale = 0;
            // isRegistered keeps repeated pauses from registering the button twice.
            if (!isRegistered)
            {
                InputController.GetInstance().Register(this);
            }
            isRegistered = true;
            buttonActive = true;
            AudioListener.volume = 0;
        }
        else if (!pause)
        {
            if (PlayerPrefs.HasKey(Constants.PLAYER_PREVS_SETTINGS_VOLUME))
            {
                // The volume is restored on resume even while the game stays frozen; without a
                // saved setting it is full volume.
                AudioListener.volume = PlayerPrefs.GetFloat(Constants.PLAYER_PREVS_SETTINGS_VOLUME);
            }
            else
            {
                AudioListener.volume = 1;
            }
        }
    }

    protected override void onButtonDown()
    {
    }

    protected override void onButtonUp()
    {
        // Resuming turns the player's audio on, restores normal time and unregisters, so later
        // taps are not taken as a resume.
        Player.GetInstance().audio.enabled = true;
        Time.timeScale = 1;
        InputController.GetInstance().Unregister(this);
        isRegistered = false;
        buttonActive = false;
        isPaused = false;
    }

    protected override void onButtonPressed()
    {
    }

    protected override void onButtonMove(Vector2 vec)
    {
    }
}
