/*
 * Touch button whose only action is disabling the linked highscore screen when its owning finger
 * lifts.
 */
using UnityEngine;


public class CancelHighscoresButton : Button
{
    public HighscoreScreen highscoreScreen;

    protected override void onButtonDown() { }

    protected override void onButtonUp()
    {
            highscoreScreen.Disable();
    }

    protected override void onButtonPressed() { }

    protected override void onButtonMove(Vector2 vec) { }

    
}
