/*
 * Routes global Express events to an Emoticon component. When Attach is set, it reuses an Emoticon
 * already under the expression's target; otherwise, or if there is none, it takes one from the
 * component pool. The expression is then re-fired on that emoticon's local event manager.
 */
namespace Isotope.Components.Emoticons
{
    using Data.EventData.Emoticons;
    using Helpers;
    using Managers;
    using UnityEngine;

    public class EmoticonManager : BaseComponent
    {
        #region private static variables

        private static int[] EventTypes = {Events.Emoticons.Express};

        #endregion
        #region public methods

        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Emoticons.Express:
                    Express((Expression)data);
                    break;
            }
        }

        #endregion
        #region protected methods

        protected void Express(Expression expression)
        {
            Emoticon emoticon = null;
            if (expression.Attach)
                emoticon = expression.Target.GetComponentsInChildren<Emoticon>().QFirst();
            // Also reached when Attach is set but the target has no Emoticon in its children.
            if (emoticon == null)
                emoticon = ComponentManager.Instance.GetPooledComponent<Emoticon>(Isotope.Helpers.Enums.PoolableType.Emoticon);
            emoticon.LocalEventManager.Fire(Events.Emoticons.Express, expression);
        }

        #endregion
    }
}
