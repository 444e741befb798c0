/*
 * Touch button whose only action is saving the linked settings screen when its owning finger
 * lifts.
 */
using UnityEngine;

public class ApplySettingsButton : Button
{
    public SettingsScreen settingsScreen;
    protected override void onButtonDown() { }

    protected override void onButtonUp()
    {       
            settingsScreen.Save();       
    }

    protected override void onButtonPressed() { }

   

    protected override void onButtonMove(Vector2 vec) { }
}
