using Isotope.Components.Managers;
using UnityEngine;

namespace Isotope.Components.UI
{
    /// <summary>
    /// Event 10017 shows TopScore. Any PlayStateChange hides it, whatever the new state.
    /// </summary>
    public class ShareUI : BaseComponent
    {
        #region Constants

        private static readonly int[] EventTypes =
        {
            10017,
            EventName.PlayStateChange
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

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case 10017:
                    TopScore.SetActive(true);
                    break;
                case EventName.PlayStateChange:
                    TopScore.SetActive(false);
                    break;
            }
        }
        #endregion
    }
}
