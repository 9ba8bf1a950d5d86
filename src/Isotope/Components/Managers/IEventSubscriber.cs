using System.Collections.Generic;

namespace Isotope.Components.Managers
{
    /// <summary>
    /// What an EventManager calls. Each subscriber records the events it joined, apart for local
    /// and global managers, so duplicates are skipped and Unsubscribe finds every list it joined.
    /// </summary>
    public interface IEventSubscriber
    {
        IList<int> SubscribedEvents { get; }
        IList<int> GlobalSubscribedEvents { get; }

        void OnEvent(int eventName, object data);
    }
}
