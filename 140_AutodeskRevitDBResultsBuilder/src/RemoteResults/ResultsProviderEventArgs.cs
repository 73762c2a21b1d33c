/*
 * Event data for one step of the results service's work with providers. It carries the step,
 * whether that step runs synchronously or asynchronously, the providers involved and, for provider
 * actions only, which action it was.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// A step of the results service's work with providers.
    /// </summary>
    public class ResultsProviderEventArgs : EventArgs
    {
        public ResultsProviderEventArgs(ResultsProviderEventType eventType, ControlType controlType, IList<IResultsProvider> providers)
        {
            EventType = eventType;
            ControlType = controlType;
            Providers = providers;
        }

        /// <summary>
        /// A provider action is always reported as synchronous. Action is set only through this
        /// constructor, so it stays null for every step built with the other one.
        /// </summary>
        public ResultsProviderEventArgs(ResultsProviderEventType eventType, ProviderAction action, IList<IResultsProvider> providers)
            : this(eventType, ControlType.Sync, providers)
        {
            Action = action;
        }

        public ProviderAction? Action { get; private set; }

        public ResultsProviderEventType EventType { get; private set; }

        public ControlType ControlType { get; private set; }

        public IList<IResultsProvider> Providers { get; private set; }

        /// <summary>What went wrong, for an error event.</summary>
        public ResultsProviderMessage Message { get; set; }
    }
}
