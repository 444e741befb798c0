/*
 * Receives per-finger touch callbacks from InputController, hit-tested against GetBounds in 0..1
 * screen fractions.
 */
using UnityEngine;

namespace Assets.GalvaTix.scripts.interfaces
{
    public interface TouchListener {
        
        void OnTouchDown(int fingerId);
        
        void OnTouchUp(int fingerId);
        
        void OnTouchPressed(int fingerId);
        
        void OnTouchMove(int fingerId, Vector2 delta);
        
        Rect GetBounds();
    }
}
