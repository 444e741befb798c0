/*
 * Touch button whose only action is disabling the linked trophy screen when its owning finger
 * lifts.
 */
using UnityEngine;

public class CancelTrophyButton : Button
{
    public TrophyScreen trophyScreen;

    private bool meActive = false;

    protected override void onButtonDown() { }

    protected override void onButtonUp()
    {
        trophyScreen.Disable();
    }

    protected override void onButtonPressed() { }

    protected override void onButtonMove(Vector2 vec) { }

}
