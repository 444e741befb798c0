namespace Assets.GalvaTix.scripts.interfaces
{
    /**
     * Interface for listeners of color switch buttons.
     */
    public interface ColorListener {
        /**
         * A colour switch button has been pressed.
         * @param col which colour did the player choose
         */
        void OnColorSwitch(ColorSwitcher.Filter col);
    }
}
