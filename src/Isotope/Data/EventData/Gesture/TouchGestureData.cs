using UnityEngine;

namespace Isotope.Data.EventData.Gesture
{
    /// <summary>
    /// A touch starting or ending, at this screen position.
    /// </summary>
    public class TouchGestureData
    {
        public Vector3 Position;
    }
}
