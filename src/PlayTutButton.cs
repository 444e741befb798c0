/*
 * A touch-down, or key H, registers this button with the blend plane and starts a blend out. The
 * finish callback unregisters it and loads the tutorial scene unless that scene is already loaded.
 */
using UnityEngine;
using InputController = Assets.GalvaTix.scripts.InputController;
using Constants = Assets.GalvaTix.scripts.Constants;

public class PlayTutButton : Button, BlendPlane.BlendPlaneReadyListener
{

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.H))
        {
            onButtonDown();
        }
    }

    public override bool Enabled
    {
        set
        {
            base.Enabled = value;
            // Enabling or disabling the button also toggles the GUIText label on the same object.
            GetComponent<GUIText>().enabled = value;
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
        if (Application.loadedLevel != Constants.SCENE_TUTORIAL)
        {
            Application.LoadLevel(Constants.SCENE_TUTORIAL);
        }

    }
}
