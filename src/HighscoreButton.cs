/*
 * Touch button that opens the highscore screen on release unless it is already enabled.
 */
using UnityEngine;

public class HighscoreButton : Button
{

    public HighscoreScreen highscoreScreen;

	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.H))
        {
            // Passing the button's own finger id always matches ownership, so H fires the release
            // hook and the sound whenever the button is active.
            OnTouchUp(MyFingerId);
        }
	}

    protected override void onButtonDown()
    { }

    protected override void onButtonUp()
    {
        if (!highscoreScreen.enabled)
        {
            highscoreScreen.Enable();
        }
    }

    protected override void onButtonPressed() { }

    protected override void onButtonMove(Vector2 vec) { }

}
