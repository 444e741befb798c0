/*
 * Draws a settings overlay with a name field and a volume slider, and shows or hides it together
 * with two sets of buttons. Start loads the saved name and volume as the baseline and hides the
 * overlay. Slider changes reach the AudioListener at once; Save writes both values to PlayerPrefs
 * and makes them the new baseline, while Disable hides the overlay and restores the baseline, so
 * closing without saving acts as a cancel.
 */
using Assets.GalvaTix.scripts;
using Assets.GalvaTix.scripts.gui;
using UnityEngine;

public class SettingsScreen : MonoBehaviour
{
    public Button[] buttonsToDisable;
    public Button[] buttonsToEnable;
    private GUISkin guiSkin;
    private string tempName = string.Empty;
    private float volume = 1.0f;
    private float prevVolume = 1.0f;
    private string prevName = string.Empty;

    public bool IsEnabled { get { return enabled; } }

    void OnGUI()
    {
        if (enabled)
        {
            GUILayout.BeginVertical(GUILayout.Width(Screen.width));
            GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.05f));
            GUILayout.Label("Settings", guiSkin.GetStyle("MenuHeader"));
            GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.07f));

            GUILayout.BeginHorizontal();
            GUILayout.Space(ScreenHelper.PercentageToPixelWidth(0.1f));
            GUILayout.Label("Your Name: ", guiSkin.GetStyle("NameLabel"));
            GUILayout.FlexibleSpace();
            tempName = GUILayout.TextField(tempName, guiSkin.textField, GUILayout.Width(ScreenHelper.PercentageToPixelWidth(0.4f)));
            // Input longer than ten characters is cut back on each GUI pass, so extra characters
            // never stay.
            if (tempName.Length > 10)
            {
                tempName = tempName.Substring(0, 10);
            }
            GUILayout.Space(ScreenHelper.PercentageToPixelWidth(0.1f));
            GUILayout.EndHorizontal();

            GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.07f));

            GUILayout.BeginHorizontal();
            GUILayout.Space(ScreenHelper.PercentageToPixelWidth(0.1f));
            GUILayout.Label("Volume: ", guiSkin.GetStyle("NameLabel"));
            GUILayout.FlexibleSpace();
            this.volume = GUILayout.HorizontalSlider(this.volume, 0f, 1f, guiSkin.horizontalSlider, guiSkin.horizontalSliderThumb, GUILayout.Width(ScreenHelper.PercentageToPixelWidth(0.4f)));
            // Volume is applied while dragging so the change is heard at once; Disable puts back
            // the baseline if Save was not called.
            AudioListener.volume = this.volume;
            GUILayout.Space(ScreenHelper.PercentageToPixelWidth(0.1f));
            GUILayout.EndHorizontal();

            GUILayout.EndVertical();
        }
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            // Save disables this component, and Update only runs while enabled, so holding the key
            // saves once rather than every frame.
            Save(); // explicit save changes
        }
    }

    public void Enable()
    {
        switchState(true);
    }

    /// <summary>
    /// Showing the overlay turns off buttonsToDisable and turns on buttonsToEnable; hiding it does
    /// the reverse.
    /// </summary>
    private void switchState(bool enabled)
    {
        GetComponent<GUITexture>().enabled = enabled;
        foreach (Button b in this.buttonsToDisable)
        {
            b.Enabled = !enabled;
        }
        foreach (Button b in this.buttonsToEnable)
        {
            b.Enabled = enabled;
        }
        this.enabled = enabled;
    }

    public void Disable()
    {
        switchState(false);

        // implicit cancel
        volume = prevVolume;
        tempName = prevName;
        AudioListener.volume = volume;
    }

    public void Save()
    {
        PlayerPrefs.SetString(Constants.PLAYER_PREVS_SETTINGS_NAME, this.tempName);
        PlayerPrefs.SetFloat(Constants.PLAYER_PREVS_SETTINGS_VOLUME, this.volume);
        switchState(false);
        prevName = tempName;
        prevVolume = volume;
    }

    void Start()
    {
        // restore things
        if (PlayerPrefs.HasKey(Constants.PLAYER_PREVS_SETTINGS_VOLUME))
        {
            this.volume = PlayerPrefs.GetFloat(Constants.PLAYER_PREVS_SETTINGS_VOLUME);
        }
        // Without a saved volume the default of 1 stays and becomes the baseline.
        this.prevVolume = this.volume;
        // Starting disabled keeps the overlay hidden until Enable is called.
        enabled = false;
        this.tempName = PlayerPrefs.GetString(Constants.PLAYER_PREVS_SETTINGS_NAME);
        this.prevName = tempName;
        this.guiSkin = SkinProvider.Instance.Skin;
        foreach (Button b in this.buttonsToEnable)
        {
            b.Enabled = false;
        }
    }
}
