/*
 * Polls the screen's width-to-height ratio every Wait.Tenth and fires UI.AspectRatio with the new
 * ratio whenever it changes. Because _lastAspect starts at 0, the first poll always fires. The
 * loop runs from Start for as long as the component exists.
 */
using System.Collections;
using Isotope.Components.Managers;
using Wait = Isotope.Helpers.Constants.Wait;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using UnityEngine;

namespace Isotope.Components.UI
{
    public class OrientationTracker : BaseComponent
    {
        private float _lastAspect;

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
            StartCoroutine(TrackOrientation());
        }

        private IEnumerator TrackOrientation()
        {
            while(true)
            {
                // The float cast avoids integer division. For example, 1920/1080 gives 1.777…
                // instead of 1.
                var aspect = (float)Screen.width / Screen.height;

                if(_lastAspect != aspect)
                {
                    _lastAspect = aspect;
                    EventManager.Global.Fire(Events.UI.AspectRatio, _lastAspect);
                }

                yield return Wait.Tenth;
            }
        }
    }
}
