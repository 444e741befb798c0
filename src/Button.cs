/*
 * Abstract base for on-screen touch buttons: it keeps its rectangle as screen fractions, draws its
 * texture with the skin's TouchButton style, and turns finger events into four hooks that
 * subclasses implement. Start must run before drawing, since it fills in the screen size and skin
 * style and registers the button with the input controller. One finger owns the button at a time.
 * Only that finger's pressed, move and up events reach the hooks, and lifting it releases
 * ownership and plays the sound.
 */
using UnityEngine;
using InputController = Assets.GalvaTix.scripts.InputController;
using ScreenHelper = Assets.GalvaTix.scripts.gui.ScreenHelper;
using TouchListener = Assets.GalvaTix.scripts.interfaces.TouchListener;

public abstract class Button : MonoBehaviour, TouchListener
{

    public Texture buttonTex;
    public Rect me = new Rect();
    public bool useRelative = false;
    public AudioClip sound;
    
    private Vector2 screen;

    /// <summary>
    /// -1 means no finger owns the button.
    /// </summary>
    private int myFingerId = -1;
    protected bool buttonActive = true;

    protected GUISkin guiSkin;

    private bool isTouched = false;
    public bool IsTouched
    {
        get { return isTouched; }
    }

    protected int MyFingerId
    {
        get { return myFingerId; }
        set { myFingerId = value; }
    }

    public virtual bool Enabled
    {
        // Disabling also drops the owning finger, so a later touch-up from that finger is ignored.
        set
        {
            if (!value)
            {
                myFingerId = -1;
            }
            buttonActive = value;
            enabled = value;
        }
    }

    private GUIStyle buttonStyle;

    private bool startFinished;

	public virtual void Start()
    {
        screen = new Vector2(
                    Screen.width,
                    Screen.height
                );

        InputController.GetInstance().Register(this);
        if (!useRelative)
        {
            // Pixel values become fractions of the screen at start, e.g. a 200-pixel width on a
            // 1000-pixel screen becomes 0.2.
            me = new Rect(me.x / screen.x, me.y / screen.y, me.width / screen.x, me.height / screen.y);
        }

        guiSkin = SkinProvider.Instance.Skin;
        buttonStyle = guiSkin.GetStyle("TouchButton");
        startFinished = true;
	}

    public Rect GetBounds()
    {
        return me;
    }

    public void OnGUI()
    {
        if (buttonTex != null && buttonActive)
        {
            GUI.Box(getResRect(me), buttonTex, buttonStyle);
        }
    }

    protected Rect getResRect(Rect r)
    {
        // Fractions are measured from the bottom of the screen while GUI space counts from the
        // top, so y is flipped: y 0.1 with height 0.2 on a 1000-pixel screen gives a top edge at
        // 700.
        return new Rect(r.x * screen.x,
                (1 - r.y - r.height) * screen.y,
                r.width * screen.x,
                r.height * screen.y);
    }

    public void OnTouchDown(int fingerId)
    {
        // isTouched records whether the button was free when a finger landed, even if the button
        // is inactive.
        isTouched = myFingerId == -1;
        if (myFingerId == -1 && buttonActive)
        {
            myFingerId = fingerId;
            onButtonDown();
        }
    }

    public void OnTouchUp(int fingerId)
    {
        isTouched = false;
        if (myFingerId == fingerId && buttonActive)
        {
            myFingerId = -1;
            onButtonUp();
            playSound();
        }
    }

    public void OnTouchPressed(int fingerId)
    {
        if (myFingerId == fingerId && buttonActive)
        {           
            onButtonPressed();
        }
    }

    public void OnTouchMove(int fingerId, Vector2 delta)
    {
        if (myFingerId == fingerId && buttonActive)
        {
            onButtonMove(delta);
        }
    }

    protected abstract void onButtonDown();
    protected abstract void onButtonUp();
    protected abstract void onButtonPressed();
    protected abstract void onButtonMove(Vector2 vec);
    
    public void playSound()
    {
        if (sound != null)
        {
            AudioSource audio = GetComponent<AudioSource>();
            if (audio == null)
            {
                audio = gameObject.AddComponent<AudioSource>();
            }
            audio.PlayOneShot(sound);
        }       
    }
}
