/*
 * Menu button that starts the main game. A touch-down, or key P, registers for the blend plane's
 * finish callback and starts a blend out. When the blend finishes, the button unregisters and
 * loads the game scene unless that scene is already loaded.
 */
using UnityEngine;
using Assets.GalvaTix.scripts;

public class PlayButton : Button, BlendPlane.BlendPlaneReadyListener
{
    void Start()
    {
        base.Start();
        Debug.LogWarning("PlayButton: starting");
    }

    public override bool Enabled
    {
        set
        {
            base.Enabled = value;
            // Hiding the button also hides its GUIText label, which must exist on the same object.
            GetComponent<GUIText>().enabled = value;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            onButtonDown();
        }
    }

    protected override void onButtonDown()
    {
        BlendPlane.GetInstance().Register(this);
        BlendPlane.GetInstance().BlendOut();
         
    }

    protected override void onButtonUp()
    {
    }

    protected override void onButtonPressed() { }

    protected override void onButtonMove(Vector2 vec) { }

    public void OnBlendPlaneFinished(bool blendIn)
    {
        BlendPlane.GetInstance().Unregister(this);
        if (Application.loadedLevel != Constants.SCENE_GAME)
        {
            Application.LoadLevel(Constants.SCENE_GAME);
        }

    }
}
