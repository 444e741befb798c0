/*
 * Touch button bound to one color filter: every touch hook, from press through move to release,
 * asks the input controller to switch to that filter, so the switch is requested again and again
 * while the finger stays down.
 */
using UnityEngine;
using ColorSwitcher = Assets.GalvaTix.scripts.ColorSwitcher;
using InputController = Assets.GalvaTix.scripts.InputController;

public class ColorButton : Button
{
    public ColorSwitcher.Filter myCol;

    private Assets.GalvaTix.scripts.Player player;

    void Start()
    {
        base.Start();
        player = Assets.GalvaTix.scripts.Player.GetInstance();
    }

    void Update()
    {
        // Mirrors the player's death state each frame, muting the button while the player is dead
        // and re-arming it on respawn.
        if (player.IsDead && buttonActive)
        {
            buttonActive = false;
        }
        else if (!player.IsDead && !buttonActive)
        {
            buttonActive = true;
        }
    }

    protected override void onButtonDown()
    {
        InputController.GetInstance().ChangeColor(myCol);

    }

    protected override void onButtonUp()
    {
        InputController.GetInstance().ChangeColor(myCol);
    }

    protected override void onButtonPressed() 
    {
        InputController.GetInstance().ChangeColor(myCol);
    }

    protected override void onButtonMove(Vector2 vec) 
    {
        InputController.GetInstance().ChangeColor(myCol);
    }
}
