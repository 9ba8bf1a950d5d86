using Isotope.Data.EventData.Gesture;
using UnityEngine;

namespace Isotope.Gestures
{
    /// <summary>
    /// Reads one pointer each frame and reports its gestures: the frame it goes down (touch
    /// start), each frame it moves while down (touch move, with that frame's delta in pixels), the
    /// frame it comes up (touch end), and once per touch a swipe, as soon as it has moved farther
    /// than the given distance from where it went down (with the whole delta). Each getter returns
    /// null when there is nothing to report.
    /// </summary>
    public abstract class GestureHandler
    {
        private int _frame = -1;
        private bool _down;
        private bool _up;
        private bool _swiped;
        private Vector3 _position;
        private Vector3 _lastPosition;
        private Vector3 _startPosition;

        public bool IsTouching { get; private set; }

        /// <summary>Whether the pointer is down this frame, and where it is.</summary>
        protected abstract bool ReadPointer(out Vector3 position);

        public Vector3 GetTouchPosition()
        {
            Refresh();
            return _position;
        }

        public TouchGestureData GetTouchStart()
        {
            Refresh();
            return _down ? new TouchGestureData { Position = _position } : null;
        }

        public SwipeGestureData GetTouchMove()
        {
            Refresh();
            if (IsTouching && !_down && _position != _lastPosition)
            {
                return new SwipeGestureData { SwipeDelta = _position - _lastPosition };
            }
            return null;
        }

        public TouchGestureData GetTouchEnd()
        {
            Refresh();
            return _up ? new TouchGestureData { Position = _position } : null;
        }

        public SwipeGestureData GetSwipe(float minDistance)
        {
            Refresh();
            if ((IsTouching || _up) && !_swiped)
            {
                Vector2 delta = _position - _startPosition;
                if (delta.magnitude > minDistance)
                {
                    _swiped = true;
                    return new SwipeGestureData { SwipeDelta = delta };
                }
            }
            return null;
        }

        private void Refresh()
        {
            if (_frame == Time.frameCount)
            {
                return;
            }
            _frame = Time.frameCount;

            Vector3 position;
            var touching = ReadPointer(out position);
            _lastPosition = _position;
            _position = position;
            _down = touching && !IsTouching;
            _up = !touching && IsTouching;
            IsTouching = touching;

            if (_down)
            {
                _startPosition = position;
                _lastPosition = position;
                _swiped = false;
            }
        }
    }

    /// <summary>
    /// The left mouse button as the pointer.
    /// </summary>
    public class MouseGestureHandler : GestureHandler
    {
        protected override bool ReadPointer(out Vector3 position)
        {
            position = Input.mousePosition;
            return Input.GetMouseButton(0);
        }
    }

    /// <summary>
    /// The first finger on the screen as the pointer.
    /// </summary>
    public class TouchGestureHandler : GestureHandler
    {
        private Vector3 _lastTouch;

        protected override bool ReadPointer(out Vector3 position)
        {
            if (Input.touchCount > 0)
            {
                _lastTouch = Input.GetTouch(0).position;
            }
            position = _lastTouch;
            return Input.touchCount > 0;
        }
    }
}
