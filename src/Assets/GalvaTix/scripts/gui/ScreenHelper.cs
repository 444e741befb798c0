/*
 * Caches the screen size in static fields and converts screen fractions to pixels. Awake claims
 * the singleton, or disables a later duplicate, and reads the first size. Update re-reads the size
 * about once a second, so conversions can lag a resize by up to that long.
 */
using UnityEngine;

namespace Assets.GalvaTix.scripts.gui
{
    public class ScreenHelper : MonoBehaviour
    {
        private const string LOG_PREFIX = "[ScreenHelper]: ";
        static private ScreenHelper singleton;

        private float checkTimer = 0;

        static private int width;
        static private int height;

        public static ScreenHelper GetInstance()
        {
            return singleton;
        }

        public static int Width
        {
            get { return width; }
        }

        public static int Height
        {
            get { return height; }
        }

        void Awake()
        {
            // A second instance stays in the scene but is disabled, so only the first one's Update
            // refreshes the size.
            if (singleton != null)
            {
                Debug.LogWarning(LOG_PREFIX + "Awake: singleton is not null!");
                this.enabled = false;
            }
            else
            {
                singleton = this;
            }

            width = Screen.width;
            height = Screen.height;
            Debug.Log(LOG_PREFIX + "Awake: width " + width + " height " + height);
        }

        void Update()
        {
            checkTimer += Time.deltaTime;
            if (checkTimer > 1.0f)
            {
                width = Screen.width;
                height = Screen.height;
                checkTimer = 0;
            }
        }

        public static float PercentageToPixelWidth(float perc)
        {
            // For example, 0.05 on an 800-pixel-wide screen gives 40 pixels.
            return perc * width;
        }

        public static float PercentageToPixelHeight(float perc)
        {
            return perc * height;
        }
    }
}
