/*
 * Touch button that opens the settings screen on release unless it is already enabled.
 */
using UnityEngine;

public class SettingsButton : Button
{

    public SettingsScreen settingsScreen;

	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.S))
        {
            // Key S fakes a release with the button's own finger id, which always passes the
            // ownership check while the button is active.
            OnTouchUp(MyFingerId);
        }
	}

    protected override void onButtonDown()
    { }

    protected override void onButtonUp()
    {
        if (!settingsScreen.enabled)
        {
            settingsScreen.Enable();
        }
    }

    protected override void onButtonPressed() { }

    protected override void onButtonMove(Vector2 vec) { }

}
