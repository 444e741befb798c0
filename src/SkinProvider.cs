/*
 * Keeps one GUISkin scaled to the screen across scene loads. Font sizes, margins and fixed sizes
 * are multiplied by the screen width divided by relativeTo.x, and ScaleRect applies the same ratio
 * to layout rectangles.
 */
using UnityEngine;

public class SkinProvider : MonoBehaviour {
	
	public GUISkin skinPreset;
    public Vector2 relativeTo = new Vector2(1280, 720);
	private GUISkin skinClone = null;
    private float ratio;
	
	//static
	private static SkinProvider singleton;
	
	public static SkinProvider Instance {
		get {
			return singleton;
		}
	}
	
	void Awake () {
        // E.g. a 1920-wide screen with the 1280 reference gives 1.5, so a font size of 20 becomes
        // 30.
        ratio = Screen.width/relativeTo.x;
        if (singleton != null) {
			if (singleton.Equals(this)) return; // == is overriden!
			// A later duplicate destroys its whole GameObject, keeping the first persistent
			// instance.
			Destroy(this.gameObject);
			return;
		}
        DontDestroyOnLoad(this.gameObject);
        // Works on a copy so the preset asset keeps its original sizes.
        skinClone = (GUISkin)Instantiate(skinPreset);
        foreach (GUIStyle style in skinClone.customStyles) {
            style.fontSize = (int)(style.fontSize*ratio);
        }
        scaleStyle(skinClone.horizontalSlider);
        scaleStyle(skinClone.horizontalSliderThumb);
        scaleStyle(skinClone.textField);
		singleton = this;
    }

    /// <summary>
    /// Uses the singleton's ratio for both axes, so an instance must have woken first.
    /// </summary>
    public static Rect ScaleRect(Rect r) {
        r.x *= singleton.ratio;
        r.y *= singleton.ratio;
        r.width *= singleton.ratio;
        r.height *= singleton.ratio;
        return r;
    }

    private void scaleStyle(GUIStyle style, bool withMargin = true) {
        if (withMargin) {
            RectOffset margin = style.margin;
            // The int casts truncate; e.g. a margin of 5 at ratio 1.5 becomes 7.
            margin.left = (int) (margin.left * ratio);
            margin.right = (int) (margin.right * ratio);
            margin.top  = (int) (margin.top * ratio);
            margin.bottom = (int) (margin.bottom * ratio);
            style.margin = margin;
        }
        style.fixedHeight *= ratio;
        style.fixedWidth *= ratio;
        style.fontSize = (int)(style.fontSize*ratio);

    }
	
	public GUISkin Skin {
		get {
			return skinClone;
		}
	}

    public float Ratio {
        get {
            return ratio;
        }
    }
}
