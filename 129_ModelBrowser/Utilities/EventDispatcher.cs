using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.RevitApplicationHome.Utilities
{
    /// <summary>
    /// Forwards application events (theme, sign-in, documents) to the pages that observe them.
    /// </summary>
    public class EventDispatcher
    {
        private readonly List<IEventObserver> m_observers = new List<IEventObserver>();

        public static EventDispatcher Instance { get; } = new EventDispatcher();

        /// <summary>An observer is added once, by its id.</summary>
        public void AddObserver(IEventObserver observer)
        {
            lock (m_observers)
            {
                if (observer != null && !m_observers.Any(o => o.Id == observer.Id))
                    m_observers.Add(observer);
            }
        }

        public void RemoveObserver(IEventObserver observer)
        {
            if (observer == null)
                return;
            lock (m_observers)
                m_observers.RemoveAll(o => o.Id == observer.Id);
        }

        /// <summary>Every observer gets the event name followed by its data.</summary>
        public void DispatchEvent(params object[] parameters)
        {
            IEventObserver[] observers;
            lock (m_observers)
                observers = m_observers.ToArray();
            foreach (IEventObserver observer in observers)
                observer.HandleEvent(parameters);
        }
    }
}
