/*
 * Replay button shown on the game over screen. Start takes it off the input controller. Update
 * registers it again and re-arms it once the game over screen becomes active, and Reset
 * unregisters it. A touch-down ends the game over screen with false and deactivates the button
 * until the next round.
 */
using UnityEngine;

using Resetter = Assets.GalvaTix.scripts.Resetter;
using Resettable = Assets.GalvaTix.scripts.interfaces.Resettable;
using InputController = Assets.GalvaTix.scripts.InputController;

public class ReplayButton : Button, Resettable
{
    public Texture buttonTexNoConnection;

    public GameOverScreen gameOverScreen;
    private bool isRegistered = false;

    void Start()
    {
        base.Start();
        InputController.GetInstance().Unregister(this);
        Resetter.GetInstance().Register(this);
    }

    void Update()
    {
        if (gameOverScreen.IsActive && !isRegistered)
        {
            isRegistered = true;
            InputController.GetInstance().Register(this);
            buttonActive = true;
        }
        if (Input.GetKeyUp(KeyCode.O))
        {
            gameOverScreen.EndGame(false);
        }
    }

    void OnGUI()
    {
        if (isRegistered)
        {            
            // Draws only while registered, picking the texture from the game over screen's
            // connection state.
            GUI.Box(getResRect(me), gameOverScreen.IsConnected ? buttonTex : buttonTexNoConnection, guiSkin.GetStyle("TouchButton"));
        }
    }

    public void Reset()
    {
        // Clearing the finger lets the next round's first touch claim the button.
        this.MyFingerId = -1;
        InputController.GetInstance().Unregister(this);
        isRegistered = false;
    }

    protected override void onButtonDown()
    {
        playSound();
        Debug.Log("resetting from replay button");
        gameOverScreen.EndGame(false);
        buttonActive = false;
    }

    protected override void onButtonUp()
    {
    }

    protected override void onButtonPressed() { }

    protected override void onButtonMove(Vector2 vec) { }
}
