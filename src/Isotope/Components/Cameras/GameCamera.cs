/*
 * Adds game-event handling on top of MainCamera: Game.Pause turns the Unity camera off,
 * Game.Resume turns it back on, and Camera.ZoomTo moves the camera's local position toward
 * start.Z(zoom) over 0.3 seconds. Any other event falls through to MainCamera.
 */
using System.Collections;
using Isotope.Helpers;
using UnityEngine;

namespace Isotope.Components.Cameras
{
    public class GameCamera : MainCamera
    {
        private static int[] EventTypes =
        {
            Events.Game.Pause,
            Events.Game.Resume,
            Events.Camera.ZoomTo
        };

        public override void SubscribeEvents()
        {
            // Keeps MainCamera's UI.AspectRatio subscription; that event then reaches MainCamera
            // through the default branch below.
            base.SubscribeEvents();

            Managers.EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Game.Pause:
                    Camera.enabled = false;
                    break;

                case Events.Game.Resume:
                    Camera.enabled = true;
                    break;

                case Events.Camera.ZoomTo:
                    StartCoroutine(ZoomTo((float) data, 0.3f));
                    break;

                default:
                    base.OnEvent(eventName, data);
                    break;
            }
        }

        protected IEnumerator ZoomTo(float zoom, float duration = 0.3f)
        {
            float time = 0;

            Vector3 start = transform.localPosition;
            Vector3 end = start.Z(zoom);

            while (time < duration)
            {
                time += Time.deltaTime;
                // On the last frame time/duration passes 1 and Lerp clamps it, so the camera ends
                // exactly at end.
                transform.localPosition = Vector3.Lerp(start, end, time/duration);
                yield return null;
            }
        }
    }
}
