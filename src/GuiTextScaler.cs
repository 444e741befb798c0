/*
 * Once at start, multiplies the GUIText's font size and pixel offset by the skin ratio; for
 * example, size 20 at ratio 1.5 becomes 30.
 */
using UnityEngine;

[RequireComponent(typeof(GUIText))]
public class GuiTextScaler : MonoBehaviour
{
    GUIText text;

    void Start()
    {
        text = GetComponent<GUIText>();
        text.fontSize = (int)(text.fontSize * SkinProvider.Instance.Ratio);
        text.pixelOffset = new Vector2(text.pixelOffset.x * SkinProvider.Instance.Ratio, text.pixelOffset.y * SkinProvider.Instance.Ratio);
    }
}
