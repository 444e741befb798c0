namespace Assets.GalvaTix.scripts.interfaces
{
    /**
     * Interface for objects that can be resetted.
     */
    public interface Resettable {
        /**
         * Called when this object is supposed to reset its state.
         */
        void Reset();
    }
}
