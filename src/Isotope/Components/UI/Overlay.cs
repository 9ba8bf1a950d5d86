/*
 * Base class for overlays, giving coroutines that ease a RectTransform's anchored X, width or
 * anchors over a duration, plus instant anchor setters. Each animation adds Time.deltaTime per
 * frame and passes time/duration to MathfExtensions.EaseOut. Callers must run them through
 * StartCoroutine. Objects whose transform is not a RectTransform are silently ignored. The X and Y
 * anchor helpers give anchorMin and anchorMax the same value on that axis, collapsing the anchors
 * to a line.
 */
using System.Collections;
using Isotope.Helpers;
using UnityEngine;

namespace Isotope.Components.UI
{
    public class Overlay : BaseComponent
    {
        public IEnumerator AnimatePositionX(GameObject gameObject, float start, float end, float duration)
        {
            var rect = gameObject.transform as RectTransform;

            // Equal start and end ends the coroutine at once. A zero duration also skips the loop,
            // leaving the value untouched.
            if(rect != null && start != end)
            {
                var time = 0f;

                while(time < duration)
                {
                    time += Time.deltaTime;
                    // Only the x component changes, and y keeps its current value.
                    rect.anchoredPosition = rect.anchoredPosition.X(MathfExtensions.EaseOut(start, end, time / duration));
                    yield return null;
                }
            }
        }

        public IEnumerator AnimateWidth(GameObject gameObject, float start, float end, float duration)
        {
            var rect = gameObject.transform as RectTransform;

            if(rect != null && start != end)
            {
                var time = 0f;

                while(time < duration)
                {
                    time += Time.deltaTime;
                    rect.sizeDelta = rect.sizeDelta.X(MathfExtensions.EaseOut(start, end, time / duration));
                    yield return null;
                }
            }
        }

        public IEnumerator AnimateAnchorX(GameObject gameObject, float start, float end, float duration)
        {
            var rect = gameObject.transform as RectTransform;

            if(rect != null)
            {
                // Only the x of each anchor is replaced, and y stays as it is now. Yielding the
                // nested coroutine makes the caller wait until the anchors finish.
                yield return StartCoroutine(AnimateAnchor(rect, rect.anchorMin.X(start), rect.anchorMin.X(end), rect.anchorMax.X(start), rect.anchorMax.X(end), duration));
            }
        }

        public IEnumerator AnimateAnchorY(GameObject gameObject, float start, float end, float duration)
        {
            var rect = gameObject.transform as RectTransform;

            if(rect != null)
            {
                yield return StartCoroutine(AnimateAnchor(rect, rect.anchorMin.Y(start), rect.anchorMin.Y(end), rect.anchorMax.Y(start), rect.anchorMax.Y(end), duration));
            }
        }

        public IEnumerator AnimateAnchor(GameObject gameObject, Vector2 minStart, Vector2 minEnd, Vector2 maxStart, Vector2 maxEnd, float duration)
        {
            var rect = gameObject.transform as RectTransform;
            // There is no check here. The RectTransform overload does the null test.
            yield return StartCoroutine(AnimateAnchor(rect, minStart, minEnd, maxStart, maxEnd, duration));
        }

        public IEnumerator AnimateAnchor(RectTransform rect, Vector2 minStart, Vector2 minEnd, Vector2 maxStart, Vector2 maxEnd, float duration)
        {
            if(rect != null)
            {
                var time = 0f;

                // No final assignment follows the loop, so the last value set is EaseOut at the
                // last frame's time/duration.
                while(time < duration)
                {
                    time += Time.deltaTime;
                    rect.anchorMin = MathfExtensions.EaseOut(minStart, minEnd, time / duration);
                    rect.anchorMax = MathfExtensions.EaseOut(maxStart, maxEnd, time / duration);
                
                    yield return null;
                }
            }
        }

        public void AnchorX(GameObject gameObject, float x)
        {
            var rect = gameObject.transform as RectTransform;

            if(rect != null)
            {
                // Unlike the coroutines, this snaps both anchors in a single call.
                rect.anchorMin = rect.anchorMin.X(x);
                rect.anchorMax = rect.anchorMax.X(x);
            }
        }

        public void AnchorY(GameObject gameObject, float y)
        {
            var rect = gameObject.transform as RectTransform;

            if(rect != null)
            {
                rect.anchorMin = rect.anchorMin.Y(y);
                rect.anchorMax = rect.anchorMax.Y(y);
            }
        }
    }
}
