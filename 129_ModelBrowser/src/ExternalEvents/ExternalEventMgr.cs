/*
 * Keeps one journalable Revit ExternalEvent, its handler and its last parameter array for each
 * ExternalEventTaskType. The constructor registers the two task types. Raise stores the caller's
 * parameters and raises the event, and GetParameters returns those parameters afterwards.
 * RemoveAllEvents drops every dictionary, after which the instance cannot be used.
 */
using System.Collections.Generic;
using Autodesk.Revit.UI;
using ModelBrowser.UI;

namespace ModelBrowser.ExternalEvents
{
    public class ExternalEventMgr
    {
        /// <summary>
        /// Used to log the attributes and perf measures for syncing a model
        /// </summary>
        public static IDictionary<string, object> externalEventLogItem = new Dictionary<string, object>();
        private Dictionary<ExternalEventTaskType, ExternalEvent> m_events;
        private Dictionary<ExternalEventTaskType, IExternalEventHandler> m_eventHandlers;
        /// <summary>
        /// Entries are added lazily: a type gets one only on its first Raise, so before then
        /// GetParameters returns null and SetParameters does nothing.
        /// </summary>
        private Dictionary<ExternalEventTaskType, ExternalEventParameters> m_params;
        public ExternalEventMgr()
        {
            m_events = new Dictionary<ExternalEventTaskType, ExternalEvent>();
            m_eventHandlers = new Dictionary<ExternalEventTaskType, IExternalEventHandler>();
            m_params = new Dictionary<ExternalEventTaskType, ExternalEventParameters>();
            CreateEventHandler(ExternalEventTaskType.SaveProjectToA360, new ExternalEventSaveProjectToA360());
            CreateEventHandler(ExternalEventTaskType.StartWorksharingAndCreateWorksets, new ExternalEventStartWorkSharingAndCreateWorksets());
        }

        public void CreateEventHandler(ExternalEventTaskType evtType, IExternalEventHandler evtHandler)
        {
            m_eventHandlers[evtType] = evtHandler;
            // Registering a type again overwrites both its handler and its event.
            m_events[evtType] = ExternalEvent.CreateJournalable(evtHandler);
        }

        public object[] GetParameters(ExternalEventTaskType type)
        {
            if (!m_params.ContainsKey(type) || m_params[type] == null)
                return null;
            return m_params[type].GetParameters();
        }

        internal void SetParameters(ExternalEventTaskType type, object[] parameters)
        {
            if (!m_params.ContainsKey(type) || m_params[type] == null)
                return;
            // Overwrites the stored array of a type that has already been raised; unlike Raise,
            // this method never creates an entry.
            m_params[type].SetParameters(parameters);
        }

        public ExternalEventRequest Raise(ExternalEventTaskType type, object[] parameters)
        {
            // A still-pending event is disposed before raising and replaced by a new one that is
            // raised next. An unregistered type throws KeyNotFoundException.
            if (m_events[type].IsPending)
            {
                m_events[type].Dispose();
                m_events[type] = ExternalEvent.CreateJournalable(m_eventHandlers[type]);
            }

            if (!m_params.ContainsKey(type) || m_params[type] == null)
                m_params[type] = new ExternalEventParameters();
            // Example: Raise(SaveProjectToA360, new object[] { doc }) stores that array, so
            // GetParameters(SaveProjectToA360) returns the same array until the next Raise or
            // SetParameters.
            m_params[type].SetParameters(parameters);

            // The returned ExternalEventRequest tells whether Revit accepted the request.
            return m_events[type].Raise();
        }

        public void RemoveAllEvents()
        {
            if (m_events != null)
            {
                m_events.Remove(ExternalEventTaskType.StartWorksharingAndCreateWorksets);
                m_events.Remove(ExternalEventTaskType.SaveProjectToA360);
                // With the fields set to null, any later call such as Raise or GetParameters
                // throws NullReferenceException.
                m_events = null;
            }

            if (m_eventHandlers != null)
            {
                m_eventHandlers.Remove(ExternalEventTaskType.StartWorksharingAndCreateWorksets);
                m_eventHandlers.Remove(ExternalEventTaskType.SaveProjectToA360);
                m_eventHandlers = null;
            }

            if (m_params != null)
            {
                m_params.Remove(ExternalEventTaskType.StartWorksharingAndCreateWorksets);
                m_params.Remove(ExternalEventTaskType.SaveProjectToA360);
                m_params = null;
            }
        }
    }
}
