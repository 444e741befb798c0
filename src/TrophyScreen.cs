/*
 * Shows a congratulation overlay with a trophy image and label once a result reaches a trophy
 * tier. AddPercentages turns the first percentage into a tier through ScoreHelper.Trophy; for
 * indices 0 to 2 (GOLD, SILVER, BRONZE in labels) it enables the overlay and plays a sound. Escape
 * or Disable hides it again. Showing or hiding also switches the background texture and swaps
 * which buttons are active.
 */
using Assets.GalvaTix.scripts.gui;
using System.Collections.Generic;
using UnityEngine;

public class TrophyScreen : MonoBehaviour
{
    public Button[] buttonsToDisable;
    public Button[] buttonsToEnable;
    private GUISkin guiSkin;
    public Texture[] trophies = new Texture[4];
    public Rect trophyPosition;
    private string tempName = string.Empty;
    private float volume = 1.0f;
    /// <summary>
    /// Indexes both trophies and labels; AddPercentages sets it before it enables the overlay, so
    /// OnGUI then draws with a tier from 0 to 2.
    /// </summary>
    private int currentTrophy = 4;
    private string[] labels = new string[] { "GOLD", "SILVER", "BRONZE", "NONE" };
    public AudioClip sound;

    public bool IsEnabled { get { return enabled; } }

    void OnGUI()
    {
        //trophies
        GUI.Box(trophyPosition, this.trophies[currentTrophy], this.guiSkin.GetStyle("GameOverTrophy"));

        // Label
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
        GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.05f));
        GUILayout.Label("Congrats!", this.guiSkin.GetStyle("MenuHeader"));
        GUILayout.Space(ScreenHelper.PercentageToPixelHeight(0.7f));
        GUILayout.Label("You received a " + this.labels[this.currentTrophy] + " trophy!", this.guiSkin.GetStyle("CellCenter"));
        GUILayout.EndArea();
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            this.disable();
        }
    }

    public void SetTrophy(int trophy)
    {
        foreach (Button b in this.buttonsToEnable)
        {
            // Only PlayDailyButton entries that already have a texture get the trophy image, and
            // trophy must be a valid index into trophies.
            if (b is PlayDailyButton && b.buttonTex != null)
            {
                b.buttonTex = this.trophies[trophy];
                Debug.Log("Setting trophy to " + trophy);
            }
        }
    }

    public void Enable()
    {
        this.switchState(true);
        this.playSound();
    }

    private void switchState(bool enabled)
    {
        this.enabled = enabled;
        GetComponent<GUITexture>().enabled = enabled;
        foreach (Button b in this.buttonsToDisable)
        {
            b.Enabled = !enabled;
        }
        foreach (Button b in this.buttonsToEnable)
        {
            b.Enabled = enabled;
        }
        GetComponent<GUITexture>().enabled = enabled;
    }

    private void disable()
    {
        switchState(false);
    }

    void Start()
    {
        this.enabled = false;
        this.guiSkin = SkinProvider.Instance.Skin;
        foreach (Button b in this.buttonsToEnable)
        {
            b.Enabled = false;
        }

        GUITexture backgroundTexture = GetComponent<GUITexture>();
        backgroundTexture.enabled = false;
        backgroundTexture.pixelInset = new Rect(Screen.width / 2f, Screen.height / 2f, 0, 0);
        backgroundTexture.color = new Color(backgroundTexture.color.r, backgroundTexture.color.g, backgroundTexture.color.b, 0.4f);
        // Inspector values are screen fractions with a bottom-left origin, converted here once to
        // GUI pixels.
        this.trophyPosition = getResRect(this.trophyPosition);
    }

    public void AddPercentages(List<float> newPercentages)
    {
        if (newPercentages.Count > 0)
        {
            // A fraction such as 0.85 becomes the integer 85 before the tier lookup.
            this.currentTrophy = ScoreHelper.Trophy((int)(newPercentages[0] * 100));
            if (this.currentTrophy < 3)
            {
                Enable();
            }
        }
    }

    protected Rect getResRect(Rect r)
    {
        // GUI space has its origin at the top left, so y flips: (0.25, 0.1, 0.5, 0.3) on 800×600
        // gives x 200, y (1 − 0.1 − 0.3) × 600 = 360, width 400, height 180.
        return new Rect(r.x * Screen.width, (1.0f - r.y - r.height) * Screen.height, r.width * Screen.width, r.height * Screen.height);
    }

    public void playSound()
    {
        if (this.sound != null)
        {
            AudioSource audioSource = GetComponent<AudioSource>();
            if (audioSource == null)
            {
                // An AudioSource is added on first use when the object has none.
                audioSource = gameObject.AddComponent<AudioSource>();
            }
            audioSource.PlayOneShot(this.sound);
        }
    }

    public void Disable()
    {
        disable();
    }
}
