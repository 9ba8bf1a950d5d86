/*
 * Converts the Horizontal and Vertical axes into one-shot direction events, and the Menu, Pause
 * and Submit buttons into events on release, all on the global manager. Each frame compares the
 * axes against the values stored at the end of the previous frame.
 */
using Isotope.Components.Managers;
using Isotope.Helpers;
using UnityEngine;

namespace Isotope.Components.Touch
{
    public class KeyManager : BaseComponent
    {
        /// <summary>
        /// Axis values from the previous frame; a direction fires only while its own axis was zero
        /// there.
        /// </summary>
        private float _horizontal = 0.0f;
        private float _vertical = 0.0f;

        protected override void Awake()
        {
            base.Awake();

        }

        private void Update()
        {
            var horizontal = Input.GetAxis("Horizontal");
            var vertical = Input.GetAxis("Vertical");
            // The dominant axis wins, vertical on ties. Example: previous (0, 0), now horizontal
            // 0.4 and vertical 0 fires Right once; holding at 0.6 next frame fires nothing, since
            // _horizontal is no longer zero.
            if (_vertical == 0.0f && (Mathf.Abs(horizontal) <= Mathf.Abs(vertical)))
            {
                if (vertical > 0.0f)
                {
                    EventManager.Global.Fire(Events.Keys.Up);
                }
                else if (vertical < 0.0f)
                {
                    EventManager.Global.Fire(Events.Keys.Down);
                }
            } 
            else if (_horizontal == 0.0f && (Mathf.Abs(vertical) <= Mathf.Abs(horizontal)))
            {
                if (horizontal < 0.0f)
                {
                    EventManager.Global.Fire(Events.Keys.Left);
                }
                else if (horizontal > 0.0f)
                {
                    EventManager.Global.Fire(Events.Keys.Right);
                }
            }
            if (Input.GetButtonUp("Menu"))
            {
                EventManager.Global.Fire(Events.Keys.Menu);
            }
            if (Input.GetButtonUp("Pause"))
            {
                EventManager.Global.Fire(Events.Keys.Pause);
            }
            if (Input.GetButtonUp("Submit"))
            {
                EventManager.Global.Fire(Events.Keys.Submit);
            }
            _horizontal = horizontal;
            _vertical = vertical;
        }
    }
}
