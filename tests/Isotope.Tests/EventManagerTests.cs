/*
 * Checks the event manager directly with a bare component that records each event id it hears and,
 * when given another listener, unsubscribes it during its own handling. One test fires twice
 * through the global manager to two subscribers; the other fires through one object's local
 * manager while another object listens both locally and globally.
 */
using System.Collections.Generic;
using Isotope.Components;
using Isotope.Components.Managers;
using UnityEngine;
using Xunit;

namespace Isotope.Tests
{
    public class EventManagerTests : GameTest
    {
        private class Listener : BaseComponent
        {
            public readonly List<int> Heard = new List<int>();
            public Listener RemoveOnHear;

            /// <summary>
            /// Unsubscribing RemoveOnHear from inside the handler exercises a removal made while a
            /// fire is being delivered.
            /// </summary>
            public override void OnEvent(int eventName, object data)
            {
                Heard.Add(eventName);
                if (RemoveOnHear != null)
                {
                    EventManager.Global.Unsubscribe(RemoveOnHear, eventName);
                }
            }
        }

        private static Listener Make(string name)
        {
            return new GameObject(name).AddComponent<Listener>();
        }

        [Fact]
        public void GlobalEventsReachEverySubscriberAndARemovalTakesEffectFromTheNextFire()
        {
            var first = Make("first");
            var second = Make("second");
            first.RemoveOnHear = second;
            EventManager.Global.Subscribe(first, 42);
            EventManager.Global.Subscribe(second, 42);

            // On the first fire both listeners hear 42 while first removes second; the second fire
            // reaches only first, so the removal holds from the next fire on, giving first two
            // entries and second one.
            EventManager.Global.Fire(42, "data");
            EventManager.Global.Fire(42);

            Assert.Equal(new[] { 42, 42 }, first.Heard);
            Assert.Equal(new[] { 42 }, second.Heard);
        }

        [Fact]
        public void LocalEventsStayOnTheirObject()
        {
            var listener = Make("listener");
            var other = Make("other");
            listener.LocalEventManager.Subscribe(listener, 7);
            other.LocalEventManager.Subscribe(other, 7);
            // Other's global subscription to 8 must not catch the local fire of 8, and other's
            // local subscription to 7 must not catch listener's local fire of 7, so other hears
            // nothing.
            EventManager.Global.Subscribe(other, 8);

            listener.LocalEventManager.Fire(7);
            listener.LocalEventManager.Fire(8);

            Assert.Equal(new[] { 7 }, listener.Heard);
            Assert.Empty(other.Heard);
        }
    }
}
