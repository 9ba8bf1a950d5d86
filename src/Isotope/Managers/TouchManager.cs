/*
 * Turns raw input into global gesture events. Awake picks a touch handler on mobile platforms and
 * a mouse handler elsewhere, and Update polls it each frame for start, move, end and swipe data.
 * Each non-null result is fired as its event unless a UI object tagged UIBlock lies under the
 * current touch position.
 */
using Isotope.Components;
using Isotope.Components.Managers;
using Isotope.Data.EventData.Gesture;
using Isotope.Gestures;
using Isotope.Helpers;
using UnityEngine;

namespace Isotope.Managers
{
    public class TouchManager : BaseComponent
    {
        /// <summary>
        /// Points at the most recently awoken instance; IsTouching and TouchPosition forward to its
        /// handler.
        /// </summary>
        public static TouchManager Current;

        private GestureHandler _gestureHandler;

        public bool IsTouching { get { return _gestureHandler.IsTouching; } }
        public Vector3 TouchPosition { get { return _gestureHandler.GetTouchPosition(); } }

        protected override void Awake()
        {
            Current = this;
            if (Application.isMobilePlatform)
            {
                _gestureHandler = new TouchGestureHandler();
            }
            else
            {
                _gestureHandler = new MouseGestureHandler();
            }
        }

        private float totalX = 0;

        private void Update()
        {
            var start = _gestureHandler.GetTouchStart();
            // Checked once per frame at the current touch position and applied to all four gesture
            // kinds.
            bool uiBlocked = IsUIBlocking(_gestureHandler.GetTouchPosition());
            if (start != null && !uiBlocked)
            {
                EventManager.Global.Fire(Events.Gestures.TouchStart, start);
            }

            var move = _gestureHandler.GetTouchMove();
            if (move != null && !uiBlocked)
            {
                EventManager.Global.Fire(Events.Gestures.TouchMove, move);
            }

            var end = _gestureHandler.GetTouchEnd();
            if (end != null && !uiBlocked)
            {
                EventManager.Global.Fire(Events.Gestures.TouchEnd, end);
            }

            // UIHelper.SwipeDistance is passed to the handler as the swipe distance.
            var swipe = _gestureHandler.GetSwipe(UIHelper.SwipeDistance);
            if (swipe != null && !uiBlocked)
            {
                EventManager.Global.Fire(Events.Gestures.Swipe, swipe);
            }
        }

        private bool IsUIBlocking(Vector3 position)
        {
            return UIHelper.UIObjectsAtScreenPosition(position).QAny(u => u.gameObject.CompareTag("UIBlock"));
        }
    }
}
