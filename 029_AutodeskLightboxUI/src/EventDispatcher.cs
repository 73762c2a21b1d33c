using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.LightboxUI
{
    /// <summary>
    /// Forwards application events (theme, sign-in, …) to the observers the web panes register.
    /// </summary>
    public class EventDispatcher
    {
        private readonly List<IEventObserver> _observers = new List<IEventObserver>();

        public static EventDispatcher Instance { get; } = new EventDispatcher();

        public void AddObserver(IEventObserver observer)
        {
            lock (_observers)
            {
                if (observer != null && !_observers.Any(o => o.Id == observer.Id))
                    _observers.Add(observer);
            }
        }

        public void RemoveObserver(Guid id)
        {
            lock (_observers)
                _observers.RemoveAll(o => o.Id == id);
        }

        /// <summary>Every observer gets the event name followed by its data.</summary>
        public void DispatchEvent(string eventName, object data)
        {
            IEventObserver[] observers;
            lock (_observers)
                observers = _observers.ToArray();
            foreach (IEventObserver observer in observers)
                observer.HandleEvent(eventName, data);
        }
    }
}
