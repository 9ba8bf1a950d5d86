/*
 * Pooled emoticon that places itself at a target on the local Express event and passes the chosen
 * emoticon to its local listeners to show. It deactivates on the local Finish event or on any
 * global Defeat.
 */
using Isotope.Components.Managers;
using Isotope.Components.Pooling;
using Isotope.Data.EventData.Emoticons;
using Isotope.Helpers;
using UnityEngine;

namespace Isotope.Components.Emoticons
{
    public class Emoticon : Poolable
    {
        private static int[] EventTypes = new[]
        {
            Events.Emoticons.Express,
            Events.Emoticons.Finish,
        };

        private static int[] GlobalEventTypes = new[]
        {
            Events.Game.Defeat,
        };

        public override void SubscribeEvents()
        {
            LocalEventManager.Subscribe(this, EventTypes);
            EventManager.Global.Subscribe(this, GlobalEventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Emoticons.Express:
                    // The payload must be an Expression; any other type makes the cast throw.
                    this.Express((Expression)data);
                    break;
                case Events.Emoticons.Finish:
                case Events.Game.Defeat:
                    this.Deactivate();
                    break;
            }
        }

        protected void Express(Expression expression)
        {
            // Detaching first makes the scale reset below a world scale of one. SetParent keeps
            // the world transform by default, so attaching afterwards keeps that size.
            this.transform.SetParent(null);
            this.transform.localScale = Vector3.one;
            if (expression.Attach)
            {
                this.transform.SetParent(expression.Target.transform);
            }

            // Set in world space after any parenting, so Offset is a world-space offset from the
            // target whether or not the emoticon is attached.
            this.transform.position = expression.Target.transform.position + expression.Offset;
            this.transform.rotation = Quaternion.identity;

            // The emoticon value goes to the local listeners, which display it.
            LocalEventManager.Fire(Events.Emoticons.Show, expression.Emoticon);
        }
    }
}
