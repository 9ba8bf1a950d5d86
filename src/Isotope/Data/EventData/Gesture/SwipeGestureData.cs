using UnityEngine;

namespace Isotope.Data.EventData.Gesture
{
    /// <summary>
    /// A drag or swipe, as the screen-space delta of the pointer in pixels. The arrow keys reuse
    /// it with a unit delta.
    /// </summary>
    public class SwipeGestureData
    {
        public Vector2 SwipeDelta;
    }
}
