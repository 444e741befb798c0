/*
 * Drives the material's _Filter float from the current color filter: 0 for red, 0.4 for green and
 * 1 for blue. It listens for color switches through the input controller, starts at red and goes
 * back to red on reset.
 */
using UnityEngine;
using ColorSwitcher = Assets.GalvaTix.scripts.ColorSwitcher;
using ColorListener = Assets.GalvaTix.scripts.interfaces.ColorListener;
using Resetter = Assets.GalvaTix.scripts.Resetter;
using Resettable = Assets.GalvaTix.scripts.interfaces.Resettable;

public class SwitchableShader : MonoBehaviour, ColorListener, Resettable
{
    // Use this for initialization
    void Start()
    {
        Assets.GalvaTix.scripts.InputController.GetInstance().Register(this);
        OnColorSwitch(ColorSwitcher.Filter.RED);
        Resetter.GetInstance().Register(this);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnColorSwitch(ColorSwitcher.Filter col)
    {
        // Red, and any other value, keeps this default of 0.
        float toVal = 0f;
        switch (col)
        {
            case ColorSwitcher.Filter.RED:
                break;
            case ColorSwitcher.Filter.GREEN:
                toVal = 0.4f;
                break;
            case ColorSwitcher.Filter.BLUE:
                toVal = 1f;
                break;
        }
        renderer.material.SetFloat("_Filter", toVal);
    }

    public void Reset()
    {
        this.OnColorSwitch(ColorSwitcher.Filter.RED);
    }
}
