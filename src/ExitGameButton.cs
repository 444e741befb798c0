/*
 * Touch button that quits the application as soon as a finger goes down, not on release.
 */
using UnityEngine;
public class ExitGameButton : Button
{

    protected override void onButtonDown()
    {
        Application.Quit();
    }

    protected override void onButtonUp()
    {

    }

    protected override void onButtonPressed() { }

    protected override void onButtonMove(Vector2 vec) { }
}
