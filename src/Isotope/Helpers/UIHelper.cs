using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Isotope.Helpers
{
    public static class UIHelper
    {
        /// <summary>
        /// Apple TV, where the remote drives the UI by selection instead of touch.
        /// </summary>
        public static bool IsTVPlatform
        {
            get { return Application.platform == RuntimePlatform.tvOS; }
        }

        /// <summary>
        /// A quarter of an inch in pixels (at RetinaDPI when the screen does not report its dpi),
        /// but no less than DefaultSwipeDistance.
        /// </summary>
        public static float SwipeDistance
        {
            get
            {
                var dpi = Screen.dpi > 0 ? Screen.dpi : Constants.UI.RetinaDPI;
                return Mathf.Max(Constants.UI.DefaultSwipeDistance, dpi * Constants.UI.SwipeDistanceInch);
            }
        }

        /// <summary>
        /// The UI under a screen position, topmost first.
        /// </summary>
        public static IList<RaycastResult> UIObjectsAtScreenPosition(Vector3 position)
        {
            var results = new List<RaycastResult>();
            if (EventSystem.current != null)
            {
                EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = position }, results);
            }
            return results;
        }

        /// <summary>
        /// Scales the transform from one scale to the other and back, each way taking duration
        /// seconds, until the coroutine is stopped.
        /// </summary>
        public static IEnumerator AnimatePulse(Transform target, Vector3 from, Vector3 to, float duration)
        {
            while (true)
            {
                for (var time = 0f; time < duration; time += Time.deltaTime)
                {
                    target.localScale = Vector3.Lerp(from, to, time / duration);
                    yield return null;
                }
                for (var time = 0f; time < duration; time += Time.deltaTime)
                {
                    target.localScale = Vector3.Lerp(to, from, time / duration);
                    yield return null;
                }
            }
        }
    }
}
