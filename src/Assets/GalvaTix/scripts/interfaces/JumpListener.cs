using UnityEngine;

namespace Assets.GalvaTix.scripts.interfaces
{
    /**
     * Interface for listeners of jump key.
     */
    public interface JumpListener {
        /**
         * The jump-key was pressed.
         */
        void OnJumpDown();

        /**
         * The jump-key was released.
         */
        void OnJumpUp();
    }
}
