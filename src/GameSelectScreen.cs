/*
 * Shows a game-select panel that, when enabled, turns off one set of buttons, turns on another and
 * shows a dimmed background; Escape turns it off again.
 */
using UnityEngine;

public class GameSelectScreen : MonoBehaviour
{
    public Button[] buttonsToDisable;
    public Button[] buttonsToEnable;
    public Texture[] trophies = new Texture[4];
    private GUISkin guiSkin;
    private string tempName = string.Empty;
    private float volume = 1.0f;

    public bool IsEnabled
    {
        get { return enabled; }
    }

    private void OnGUI()
    {
    }

    private void Update()
    {
        

        if (Input.GetKey(KeyCode.Escape))
        {
            disable();
            return;
        }
    }

    /// <summary>
    /// Only a PlayDailyButton that already has a texture gets the trophy image; trophy must be
    /// within 0..3 to index trophies.
    /// </summary>
    public void SetTrophy(int trophy)
    {
        foreach (Button b in buttonsToEnable)
        {
            if (b is PlayDailyButton && b.buttonTex != null)
            {
                b.buttonTex = trophies[trophy];
                Debug.Log("Setting trophy to "+trophy);
            }
        }
    }

    public void Enable()
    {
        switchState(true);
    }

    /// <summary>
    /// Passing false restores the buttons that opening the panel hid, and hides the panel's own
    /// buttons and background.
    /// </summary>
    private void switchState(bool enabled)
    {
        this.enabled = enabled;
        GetComponent<GUITexture>().enabled = enabled;
        foreach (Button b in buttonsToDisable)
        {
            b.Enabled = !enabled;
        }

        foreach (Button b in buttonsToEnable)
        {
            b.Enabled = enabled;
        }

        GetComponent<GUITexture>().enabled = enabled;
    }

    private void disable()
    {
        switchState(false);
    }

    // Use this for initialization
    private void Start()
    {
        // Starts hidden; buttonsToEnable are switched off here so they stay inactive until Enable.
        enabled = false;
        guiSkin = SkinProvider.Instance.Skin;
        foreach (Button b in buttonsToEnable)
        {
            b.Enabled = false;
        }
        GUITexture backgroundTexture = GetComponent<GUITexture>();
        backgroundTexture.enabled = false;
        // The background gets a zero-size inset at the screen centre and 40% opacity, so the scene
        // shows through.
        backgroundTexture.pixelInset = new Rect(Screen.width/2f, Screen.height/2f, 0, 0);
        backgroundTexture.color = new Color(backgroundTexture.color.r, backgroundTexture.color.g,
                                            backgroundTexture.color.b, 0.4f);
    }
}
