/*
 * Turns one assigned object on or off in response to two global game events, registering for them
 * through EventManager.
 */
using Isotope.Components.Managers;
using Isotope.Helpers;
using UnityEngine;

namespace Isotope.Components.UI
{
    /// <summary>
    /// Game.NewTopScore shows TopScore. Any Game.Clean hides it, whatever the new state.
    /// </summary>
    public class ShareUI : BaseComponent
    {
        #region Constants

        private static readonly int[] EventTypes =
        {
            Events.Game.NewTopScore,
            Events.Game.Clean
        };
        #endregion

        #region Unity Members
        public GameObject TopScore;
        #endregion

        #region BaseComponent Overrides
        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, EventTypes);
        }

        /// <summary>
        /// Only TopScore's active state changes. The event data is ignored, and unlisted ids do
        /// nothing.
        /// </summary>
        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Game.NewTopScore:
                    TopScore.SetActive(true);
                    break;
                case Events.Game.Clean:
                    TopScore.SetActive(false);
                    break;
            }
        }
        #endregion
    }
}
