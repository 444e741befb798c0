using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using Color = UnityEngine.Color;
using Rect = UnityEngine.Rect;
using Screen = UnityEngine.Screen;
using GUI = UnityEngine.GUI;
public class ExitGameButton : Button
{

    /// <summary>
    /// Quits as soon as the finger touches down, without waiting for release.
    /// </summary>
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
