using UnityEngine;

namespace Assets.GalvaTix.scripts.interfaces
{
    /**
     * Interface for listeners of win/abort keys.
     */
    public interface InputListener {
        /**
         * The window was confirmed.
         */
        void OnAnywhere();

        /**
         * The window was canceled.
         */
        void OnAbort();
    }
}
