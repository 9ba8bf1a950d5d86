/*
 * Pans this object along local x, where each whole x value is one slot in CharacterManager's
 * CharacterAssets list and the current slot is x rounded and clamped to that list. Opening the
 * picker subscribes the drag and arrow-key events, and closing it unsubscribes them. A drag moves
 * x directly. Releasing the touch lets the pan coast on the measured speed, then snap to a whole
 * slot. Every move goes through SetPosition, which fires HighlightCharacter when the slot changes
 * and tracks the speed. SelectCharacter and BuyCharacter fire their events with the asset at that
 * slot.
 */
namespace Isotope.Components.Cameras
{
    using System.Collections;
    using Characters;
    using Data.Assets;
    using Data.EventData.Gesture;
    using Helpers;
    using Managers;
    using UI;
    using UnityEngine;

    public class CharacterSelectPanner : BaseComponent
    {
        #region private static variables

        private static int[] EventTypes = {
            Events.UI.ShowCharacterSelect,
            Events.UI.HideCharacterSelect,
            Events.UI.ShowCharacterIndex
        };

        private static int[] GestureEventTypes = {
            Events.Gestures.TouchMove,
            Events.Gestures.TouchEnd,
            Events.Keys.Left,
            Events.Keys.Right
        };

        #endregion
        #region private variables

        /// <summary>
        /// Slot last highlighted, starting at 0. SelectCharacter and BuyCharacter read it.
        /// </summary>
        private int _index;
        /// <summary>
        /// Speed in x units per second, measured by SetPosition between its last two calls.
        /// OnTouchEnd uses it as the fling speed.
        /// </summary>
        private float _velocity;
        /// <summary>
        /// x stored by the previous SetPosition call; the speed is measured from it.
        /// </summary>
        private float _lastX;
        /// <summary>
        /// True while OnTouchEnd is coasting and snapping. It blocks dragging and a second coast
        /// until the snap ends.
        /// </summary>
        private bool _transitioning;

        #endregion
        #region public overridden methods

        /// <summary>
        /// Only the open, close and jump-to-index events are subscribed here; ActivateGestures adds
        /// the input events while the picker is shown.
        /// </summary>
        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.UI.ShowCharacterSelect:
                    ActivateGestures();
                    break;
                case Events.UI.HideCharacterSelect:
                    DeactivateGestures();
                    break;
                // Arrow keys slide to a neighbouring slot: for example x = 2.4 gives Clamp(1.4) =
                // 1 on Left and Clamp(3.4) = 3 on Right.
                case Events.Keys.Left:
                    if (CharacterSelectOverlay.Instance.CanScroll)
                        StartCoroutine(Slide(Clamp(transform.localPosition.x - 1f)));
                    break;
                case Events.Keys.Right:
                    if (CharacterSelectOverlay.Instance.CanScroll)
                        StartCoroutine(Slide(Clamp(transform.localPosition.x + 1f)));
                    break;
                case Events.Gestures.TouchMove:
                    OnTouchMove((SwipeGestureData)data);
                    break;
                case Events.Gestures.TouchEnd:
                    StartCoroutine(OnTouchEnd());
                    break;
                case Events.UI.ShowCharacterIndex:
                    // The payload is a slot number; x jumps there with no easing.
                    SetPosition(transform.localPosition.X((int)data));
                    break;
            }
        }

        #endregion

        #region public methods

        public void SelectCharacter()
        {
            EventManager.Global.Fire(Events.UI.SelectCharacter, CharacterManager.Instance.CharacterAssets[_index]);
        }

        public void BuyCharacter()
        {
            EventManager.Global.Fire(Events.UI.BuyCharacter, CharacterManager.Instance.CharacterAssets[_index]);
        }

        #endregion

        #region protected methods

        protected void ActivateGestures()
        {
            EventManager.Global.Subscribe(this, GestureEventTypes);
        }

        protected void DeactivateGestures()
        {
            // Removes the same four events that GestureEventTypes lists.
            EventManager.Global.Unsubscribe(this, new int[] { Events.Gestures.TouchMove, Events.Gestures.TouchEnd, Events.Keys.Left, Events.Keys.Right });
        }

        protected void OnTouchMove(SwipeGestureData moveData)
        {
            if (!_transitioning)
            {
                Vector3 position = transform.localPosition;
                // The swipe delta is scaled and subtracted, so a rightward swipe lowers x.
                // SetPosition narrows the upper bound further, to Count - 1.
                float x = Mathf.Clamp(position.x - Constants.UI.CharacterSelectSwipeFactor * moveData.SwipeDelta.x, 0f, CharacterManager.Instance.CharacterAssets.Count);
                SetPosition(position.X(x));
            }
        }

        protected IEnumerator OnTouchEnd()
        {
            if (!_transitioning)
            {
                _transitioning = true;
                // The fling speed is capped to plus or minus CharacterSelectSpeedCap before
                // coasting.
                _velocity = Mathf.Clamp(_velocity, -Constants.UI.CharacterSelectSpeedCap, Constants.UI.CharacterSelectSpeedCap);
                // Each frame moves x by speed times frame time, then pulls the speed toward zero
                // without crossing it. At an end slot the clamped move measures near zero speed in
                // SetPosition, which ends the loop early.
                while (Mathf.Abs(_velocity) > Constants.UI.CharacterSelectSnapSpeed)
                {
                    SetPosition(transform.localPosition.X(transform.localPosition.x + _velocity * Time.deltaTime));
                    if (_velocity > 0f)
                    {
                        _velocity = Mathf.Max(0f, _velocity - Constants.UI.CharacterSelectDeceleration * Time.deltaTime);
                    }
                    else if (_velocity < 0f)
                    {
                        _velocity = Mathf.Min(0f, _velocity + Constants.UI.CharacterSelectDeceleration * Time.deltaTime);
                    }
                    yield return null;
                }
                // The sign of the leftover speed picks the snap direction. _transitioning clears
                // only after the snap slide completes.
                yield return StartCoroutine(Snap(_velocity));
                _transitioning = false;
            }
        }

        /// <summary>
        /// A speed of 0 rounds, positive takes the ceiling and negative the floor: at x = 2.3 the
        /// targets are 2, 3 and 2. A slot already whole starts no slide.
        /// </summary>
        protected IEnumerator Snap(float velocity = 0)
        {
            Vector3 position = transform.localPosition;
            float target = position.x;
            if (velocity == 0f)
            {
                target = Mathf.Round(position.x);
            }
            else if (velocity > 0f)
            {
                target = Mathf.Ceil(position.x);
            }
            else if (velocity < 0f)
            {
                target = Mathf.Floor(position.x);
            }
            if (target != position.x)
            {
                yield return StartCoroutine(Slide(target));
            }
        }

        /// <summary>
        /// Eases x from its starting value to target over CharacterSelectSnapDuration. Y and z are
        /// taken from the position at the start.
        /// </summary>
        protected IEnumerator Slide(float target)
        {
            Vector3 position = transform.localPosition;
            float start = position.x;
            float deltaTime = 0f;
            while (deltaTime < Constants.UI.CharacterSelectSnapDuration)
            {
                deltaTime += Time.deltaTime;
                SetPosition(position.X(start.EaseOut(target, deltaTime / Constants.UI.CharacterSelectSnapDuration)));
                yield return null;
            }
        }

        /// <summary>
        /// Rounds to the nearest whole slot and keeps it in [0, Count - 1]: with 5 characters, x =
        /// 4.6 gives 5, which is clamped to 4.
        /// </summary>
        protected int Clamp(float x)
        {
            return Mathf.Clamp(Mathf.RoundToInt(x), 0, CharacterManager.Instance.CharacterAssets.Count - 1);
        }

        protected void SetPosition(Vector3 position)
        {
            // HighlightCharacter fires only when the rounded slot differs from the previous one,
            // not on every move.
            int index = Clamp(position.x);
            if (index != _index)
            {
                _index = index;
                EventManager.Global.Fire(Events.UI.HighlightCharacter, CharacterManager.Instance.CharacterAssets[_index]);
            }
            // x is kept inside the slot range, so drags and coasts stop at the first and last
            // character.
            transform.localPosition = position.X(Mathf.Clamp(position.x, 0f, CharacterManager.Instance.CharacterAssets.Count - 1f));
            // The speed is measured from the stored, clamped x, so a move blocked at an end reads
            // as near zero.
            _velocity = (transform.localPosition.x - _lastX) / Time.deltaTime;
            _lastX = transform.localPosition.x;
        }

        #endregion
    }
}
