/*
 * Checkbox button that flips an on/off setting stored in PlayerPrefs; an absent key shows as
 * checked and a present key as unchecked. Start maps the chosen setting to its key and, when the
 * button has a texture, shows the current state. Each release toggles the key and redraws. A
 * button can hand its checkbox display to a linked myCheckbox instead of changing its own texture.
 */
using UnityEngine;
using Assets.GalvaTix.scripts;

public class ToggleSettingButton : Button
{
    public enum Setting
    {
        SUBMISSION,
        VIBRATION,
    }
    public Setting toToggle;

    public Texture checkboxCheckedTex;
    public Texture checkboxUncheckedTex;

    public ToggleSettingButton myCheckbox;

    private string text;
    private string setting;

    public override void Start()
    {
        base.Start();
        
        if (guiText)
        {
            text = guiText.text;
        }

        switch (toToggle)
        {
            case Setting.SUBMISSION:
                setting = Constants.PLAYER_PREVS_SETTINGS_SUBMISSION;
                break;
            case Setting.VIBRATION:
                setting = Constants.PLAYER_PREVS_SETTINGS_VIBRATION;
                break;
        }

        if (buttonTex)
        {
            SwitchCheckbox(!PlayerPrefs.HasKey(setting));
        }
    }

    public override bool Enabled
    {
        set
        {
            base.Enabled = value;
            if (guiText != null)
            {
                guiText.enabled = value;
            }
        }
    }

    protected override void onButtonDown() { }
    protected override void onButtonUp()
    {
        toggle();
    }

    protected override void onButtonPressed() { }

    protected override void onButtonMove(Vector2 vec) { }

    private void toggle()
    {
        if (PlayerPrefs.HasKey(setting))
        {
            PlayerPrefs.DeleteKey(setting);
        }
        else
        {
            // The stored value 0 is never read; only the key's presence matters.
            PlayerPrefs.SetInt(setting, 0);
        }
        SwitchCheckbox(!PlayerPrefs.HasKey(setting));
    }

    public void SwitchCheckbox(bool enabled)
    {
        // Delegates to a linked checkbox, which may itself delegate further.
        if (myCheckbox)
        {
            myCheckbox.SwitchCheckbox(enabled);
        }
        else
        {
            buttonTex = enabled ? checkboxCheckedTex : checkboxUncheckedTex;
        }
    }
}
