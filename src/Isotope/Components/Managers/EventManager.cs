/*
 * Routes integer event ids from senders to subscribers. Each id maps to an EventSubscriberList.
 * Subscribe adds the subscriber to the list for each new id and records the id in the subscriber's
 * own list: GlobalSubscribedEvents for a manager flagged IsGlobal, and SubscribedEvents otherwise.
 * This lets Unsubscribe find every list to leave without scanning all events. Fire calls OnEvent
 * on each subscriber of the id synchronously, in list order. Other code reaches the global
 * instance through the static Global, which is set in Awake.
 */
using System.Collections.Generic;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using UnityEngine;

namespace Isotope.Components.Managers
{
    /// <summary>
    /// Holds one event's subscribers plus a snapshot copy that Fire iterates.
    /// </summary>
    internal class EventSubscriberList
    {
        private IList<IEventSubscriber> _subscribers;
        private bool _subscribersChanged;
        private IList<IEventSubscriber> _subscriberBuffer;

        //create event subscriber
        public EventSubscriberList()
        {
            _subscribers = new List<IEventSubscriber>(30);
            _subscriberBuffer = new List<IEventSubscriber>(30);
        }

        public void Add(IEventSubscriber subscriber)
        {
            _subscribers.Add(subscriber);
            _subscribersChanged = true;
        }

        public void Remove(IEventSubscriber subscriber)
        {
            _subscribers.QRemove(subscriber);
            _subscribersChanged = true;
        }

        public bool Contains(IEventSubscriber subscriber)
        {
            return _subscribers.QContains(subscriber);
        }

        public IList<IEventSubscriber> Subscribers
        {
            get
            {
                // The snapshot is rebuilt only after Add or Remove, so subscriptions changed by a
                // handler take effect the next time the event is fired. An empty list is re-copied
                // on every read, which has nothing to copy.
                if (_subscribersChanged || _subscriberBuffer.Count == 0)
                {
                    _subscriberBuffer.Clear();
                    for (var i = 0; i < _subscribers.Count; i++)
                    {
                        _subscriberBuffer.Add(_subscribers[i]);
                    }
                    _subscribersChanged = false;
                }
                return _subscriberBuffer;
            }
        }
    }

    public class IntComparer : IEqualityComparer<int> //bug in ios il2cpp
    {
        public bool Equals(int x, int y)
        {
            return (x == y);
        }

        public int GetHashCode(int obj)
        {
            return obj;
        }
    }

    //allow class to subscribe to a certain event from anywhere
    public class EventManager : BaseComponent
    {
        /// <summary>
        /// One comparer is shared by every manager's dictionary: equality is ==, and the hash is
        /// the id itself.
        /// </summary>
        private static IntComparer EventComparer = new IntComparer();

        public static EventManager Global;

        public bool IsGlobal;

        private IDictionary<int, EventSubscriberList> _events;

        protected override void Awake()
        {
            if (IsGlobal)
            {
                Global = this;
            }

            _events = new Dictionary<int, EventSubscriberList>(30, EventComparer);
        }

        public void Subscribe(IEventSubscriber subscriber, params int[] events)
        {
            // This is the subscriber's record of ids held with this manager. An id already in it
            // is skipped, so subscribing twice adds nothing.
            var subscribedEvents = IsGlobal ? subscriber.GlobalSubscribedEvents : subscriber.SubscribedEvents;

            for (var i = 0; i < events.Length; i++)
            {
                if (!subscribedEvents.QContains(events[i]))
                {
                    AddSubscription(events[i], subscriber);
                    subscribedEvents.Add(events[i]);
                }
            }
        }

        public void Fire(int eventName)
        {
            Fire(eventName, null);
        }

        public void Fire(int eventName, object eventData)
        {
            Fire(eventName, eventData, false);
        }

        public void Fire(int eventName, object eventData, bool allowLateFire)
        {
            // An id nobody has subscribed to still gets an empty list, which is created here and
            // kept.
            var subscribers = GetSubscribers(eventName, true).Subscribers;

            for (var i = 0; i < subscribers.Count; i++)
            {
                subscribers[i].OnEvent(eventName, eventData);
            }
        }

        public void Unsubscribe(IEventSubscriber subscriber)
        {
            var subscribedEvents = IsGlobal ? subscriber.GlobalSubscribedEvents : subscriber.SubscribedEvents;

            for (var i = 0; i < subscribedEvents.Count; i++)
            {
                var subscribers = GetSubscribers(subscribedEvents[i], false);

                if (subscribers != null)
                {
                    subscribers.Remove(subscriber);
                }
            }

            // Removing per id does not touch the record, so the record is cleared once after the
            // loop.
            subscribedEvents.Clear();
        }

        public void Unsubscribe(IEventSubscriber subscriber,params int[] events)
        {
            // An empty id list does nothing; it does not fall back to removing every subscription.
            if (events.Length > 0)
            {
                var subscribedEvents = IsGlobal ? subscriber.GlobalSubscribedEvents : subscriber.SubscribedEvents;

                for (var i = 0; i < events.Length; i++)
                {
                    var subscribers = GetSubscribers(events[i], false);

                    // An id with no list on this manager stays in the subscriber's record.
                    if (subscribers != null)
                    {
                        subscribedEvents.QRemove(events[i]);
                        subscribers.Remove(subscriber);
                    }
                }
            }
        }

        private EventSubscriberList GetSubscribers(int eventName, bool autoCreate = true)
        {
            if (_events.ContainsKey(eventName))
            {
                return _events[eventName];
            }
            if (autoCreate)
            {
                var subscribers = new EventSubscriberList();
                _events.Add(eventName, subscribers);
                return subscribers;
            }
            else
            {
                return null;
            }
        }

        private void AddSubscription(int eventName, IEventSubscriber subscriber)
        {
            var subscribers = GetSubscribers(eventName);

            if (!subscribers.Contains(subscriber))
            {
                subscribers.Add(subscriber);
            }
        }
    }
}
