/*
 * Touch button that forwards to the player's jump: down, pressed and move all signal jump down,
 * and only lifting the owning finger signals jump up.
 */
using UnityEngine;
using Player = Assets.GalvaTix.scripts.Player;

public class JumpButton : Button
{

    Player player;

	void Start () {
        base.Start();
        player = Player.GetInstance();
	}

    protected override void onButtonDown()
    {
        player.OnJumpDown();
    }

    protected override void onButtonUp()
    {
        player.OnJumpUp();
    }

    protected override void onButtonPressed() 
    {
        player.OnJumpDown();
    }

    protected override void onButtonMove(Vector2 vec)
    {
        player.OnJumpDown();
    }

}
