/*
 * Tints or swaps a sprite background to follow the current color filter. It registers as a color
 * listener with the input controller, shows red at start, and goes back to red when the resetter
 * fires. By default the renderer's color is set to a pale shade of the filter's hue; with
 * useColorsInsteadOfSheets off, the sprite is picked from rgbSprites instead.
 */
using UnityEngine;
using ColorSwitcher = Assets.GalvaTix.scripts.ColorSwitcher;
using ColorListener = Assets.GalvaTix.scripts.interfaces.ColorListener;
using Resetter = Assets.GalvaTix.scripts.Resetter;
using Resettable = Assets.GalvaTix.scripts.interfaces.Resettable;

public class SwitchableBackground : MonoBehaviour, ColorListener, Resettable
{
    SpriteRenderer myRenderer;
   
    public bool useColorsInsteadOfSheets = true;

    /// <summary>
    /// Indexed red 0, green 1, blue 2, so it needs three entries when sprites are used.
    /// </summary>
    public Sprite[] rgbSprites =  new Sprite[3];

    void Start()
    {
        Assets.GalvaTix.scripts.InputController.GetInstance().Register(this);
        myRenderer = GetComponent<SpriteRenderer>();
        OnColorSwitch(ColorSwitcher.Filter.RED);
        Resetter.GetInstance().Register(this);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnColorSwitch(ColorSwitcher.Filter col)
    {
        if (useColorsInsteadOfSheets)
        {
            // Filters outside the three cases fall back to plain red here, and to index 0 in
            // sprite mode.
            Color toVal = Color.red;
            switch (col)
            {
                case ColorSwitcher.Filter.RED:
                    toVal = new Color(1, 0.5f, 0.5f);
                    break;
                case ColorSwitcher.Filter.GREEN:
                    toVal = new Color(0.5f, 1, 0.5f);
                    break;
                case ColorSwitcher.Filter.BLUE:
                    toVal = new Color(0.5f, 0.5f, 1);
                    break;
            }
            myRenderer.color = toVal;
        }
        else
        {
            int spriteIdx = 0;
            switch (col)
            {
                case ColorSwitcher.Filter.RED:
                    spriteIdx = 0;
                    break;
                case ColorSwitcher.Filter.GREEN:
                    spriteIdx = 1;
                    break;
                case ColorSwitcher.Filter.BLUE:
                    spriteIdx = 2;
                    break;
            }
            myRenderer.sprite = rgbSprites[spriteIdx];
        }
    }

    public void Reset()
    {
        this.OnColorSwitch(ColorSwitcher.Filter.RED);
    }
}
