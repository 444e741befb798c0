/*
 * Draws the running distance score on each GUI pass while the player is alive, computing it from
 * the player's x position. It registers with the resetter so the stored score can be zeroed.
 */
using UnityEngine;
using Resettable = Assets.GalvaTix.scripts.interfaces.Resettable;

namespace Assets.GalvaTix.scripts.gui
{
    public class GuiRunScore : MonoBehaviour, Resettable
    {

        private int guiScore = 0;

        void Start()
        {
            Resetter.GetInstance().Register(this);
        }

        void OnGUI()
        {

            if (!Player.GetInstance().IsDead)
            {
                // The score grows linearly with x: the offset is added before scaling, and the int
                // cast truncates toward zero.
                this.guiScore = (int)((Player.GetInstance().transform.position.x + Constants.DISTANCE_SCORE_OFFSET) * Constants.DISTANCE_SCORE_MULTIPLIER);
                GUILayout.BeginHorizontal(GUILayout.Width(Screen.width));
                GUILayout.Label("" + guiScore, SkinProvider.Instance.Skin.GetStyle("Score"));
                GUILayout.Space(ScreenHelper.PercentageToPixelWidth(0.05f));
                GUILayout.EndHorizontal();
            }
        }

        public void Reset()
        {
            this.guiScore = 0;
        }

    }
}
