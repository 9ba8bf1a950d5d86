using Isotope.Components.Pooling;
using Isotope.Data.EventData.Emoticons;
using UnityEngine;

namespace Isotope.Components.Emoticons
{
    /// <summary>
    /// Pooled emoticon placed by an Expression and removed when its bubble pops or the game ends.
    /// </summary>
    public class Emoticon : Poolable
    {
        private static int[] EventTypes = new[]
        {
            EventIDs.EMOTICON_EXPRESS,
            EventIDs.EMOTICON_BUBBLE_POPPED,
        };

        private static int[] GlobalEventTypes = new[]
        {
            EventIDs.GAME_OVER,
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
                case EventIDs.EMOTICON_EXPRESS:
                    this.Express((Expression)data);
                    break;
                case EventIDs.EMOTICON_BUBBLE_POPPED:
                case EventIDs.GAME_OVER:
                    this.Deactivate();
                    break;
            }
        }

        protected void Express(Expression expression)
        {
            // Unparents and resets scale first, so a reused emoticon does not keep an old parent's
            // transform.
            this.transform.SetParent(null);
            this.transform.localScale = Vector3.one;
            if (expression.Attach)
            {
                this.transform.SetParent(expression.Target.transform);
            }

            // Position is set in world space after parenting, so attached emoticons keep the
            // offset relative to the target.
            this.transform.position = expression.Target.transform.position + expression.Offset;
            this.transform.rotation = Quaternion.identity;

            LocalEventManager.Fire(EventIDs.EMOTICON_EXPRESSED, expression.Emoticon);
        }
    }
}
