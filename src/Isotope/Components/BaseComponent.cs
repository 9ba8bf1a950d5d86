using System.Collections.Generic;
using Isotope.Components.Managers;
using UnityEngine;

namespace Isotope.Components
{
    /// <summary>
    /// Base of the game's components: Awake subscribes through SubscribeEvents, and OnEvent
    /// receives what the global and the local EventManager fire.
    /// </summary>
    public class BaseComponent : MonoBehaviour, IEventSubscriber
    {
        private EventManager _localEventManager;
        private readonly List<int> _subscribedEvents = new List<int>();
        private readonly List<int> _globalSubscribedEvents = new List<int>();

        public IList<int> SubscribedEvents { get { return _subscribedEvents; } }
        public IList<int> GlobalSubscribedEvents { get { return _globalSubscribedEvents; } }

        /// <summary>
        /// The EventManager on this object, added when there is none. It is ready before this
        /// component's own Awake, so an Awake may fire on it before calling base.Awake. An
        /// EventManager already on the object must come before this component, so it wakes first.
        /// </summary>
        public EventManager LocalEventManager
        {
            get
            {
                if (!_localEventManager)
                {
                    _localEventManager = GetComponent<EventManager>() ?? gameObject.AddComponent<EventManager>();
                }
                return _localEventManager;
            }
        }

        protected virtual void Awake()
        {
            SubscribeEvents();
        }

        protected virtual void Start()
        {
        }

        public virtual void SubscribeEvents()
        {
        }

        public virtual void OnEvent(int eventName, object data)
        {
        }
    }
}
