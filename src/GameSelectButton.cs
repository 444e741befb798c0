/*
 * Touch button that opens the game select screen on release if it is not already enabled; pressing
 * G does the same.
 */
using UnityEngine;
using InputController = Assets.GalvaTix.scripts.InputController;

public class GameSelectButton : Button
{

    public GameSelectScreen gameSelectScreen;
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.G))
        {
            // Calls the hook directly, which skips finger ownership and the click sound.
            onButtonUp();
        }
	}

    protected override void onButtonDown()
    {
    }

    protected override void onButtonUp()
    {
        if (!gameSelectScreen.enabled)
        {
            gameSelectScreen.Enable();
        }
    }

    protected override void onButtonPressed() { }

    protected override void onButtonMove(Vector2 vec) { }

}
