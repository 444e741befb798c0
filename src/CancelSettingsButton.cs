/*
 * Touch button whose only action is disabling the linked settings screen when its owning finger
 * lifts.
 */
using UnityEngine;

public class CancelSettingsButton : Button
{
    public SettingsScreen settingsScreen;

    protected override void onButtonDown() { }

    protected override void onButtonUp()
    {
        settingsScreen.Disable();
    }

    protected override void onButtonPressed() { }

    protected override void onButtonMove(Vector2 vec) { }
}
