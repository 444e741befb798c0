/*
 * Button for the daily scene: a touch-down, or key D, registers with the blend plane and starts a
 * blend out. The finish callback unregisters the button and loads the daily scene if it is not
 * already loaded.
 */
using UnityEngine;
using InputController = Assets.GalvaTix.scripts.InputController;
using Constants = Assets.GalvaTix.scripts.Constants;

public class PlayDailyButton : Button, BlendPlane.BlendPlaneReadyListener
{
    void Start()
    {
        base.Start();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.D))
        {
            onButtonDown();
        }
    }

    public override bool Enabled
    {
        set
        {
            base.Enabled = value;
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
        // The blendIn flag is ignored, so any finished blend triggers the load.
        BlendPlane.GetInstance().Unregister(this);
        if (Application.loadedLevel != Constants.SCENE_DAILY)
        {
            Application.LoadLevel(Constants.SCENE_DAILY);
        }
    }
}
