/*
 * Fits the perspective field of view to the screen shape. Awake takes the scene's FoV as the
 * landscape value and derives a wider portrait value from it. Each UI.AspectRatio event then picks
 * a FoV between the two and multiplies it by an extra zoom scale for landscape screens narrower
 * than the reference aspect.
 */
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using UnityEngine;

namespace Isotope.Components.Cameras
{
    public class MainCamera : BaseCamera
    {
        private static int[] EventTypes =
        {
            Events.UI.AspectRatio
        };

        protected float PortraitFoV;
        protected float LandscapeFoV;

        /// <summary>
        /// Long side over short side, so at least 1: both 1080x1920 and 1920x1080 give about 1.78.
        /// </summary>
        protected float LandscapeAspect
        {
            get
            {
                var aspect = (float) Screen.width/Screen.height;

                if (aspect < 1f)
                {
                    aspect = 1f/aspect;
                }

                return aspect;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            InitZoom();
        }

        public override void SubscribeEvents()
        {
            Managers.EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.UI.AspectRatio:
                    SetZoom((float) data);
                    break;
            }
        }

        private void SetZoom(float aspect)
        {
            // Mathf.Lerp clamps its fraction, so the scale is 1 at or above the reference
            // landscape aspect and reaches 1.2 for a square screen.
            var landscapeAspect = LandscapeAspect;

            //zoom in much more for 4:3
            var zoomScale = Mathf.Lerp(1f, 1.2f, (Constants.UI.LandscapeAspect - landscapeAspect)/(Constants.UI.LandscapeAspect - 1f));

            //zoom between portrait and landscape
            var fov = Mathf.Lerp(PortraitFoV, LandscapeFoV, (aspect - Constants.UI.PortraitAspect)/(Constants.UI.LandscapeAspect - Constants.UI.PortraitAspect));

            Camera.fieldOfView = fov*zoomScale;
        }

        private void InitZoom()
        {
            LandscapeFoV = Camera.fieldOfView;
            // Portrait FoV is the landscape FoV multiplied by the reference landscape aspect.
            PortraitFoV = LandscapeFoV*Constants.UI.LandscapeAspect;
        }
    }
}
