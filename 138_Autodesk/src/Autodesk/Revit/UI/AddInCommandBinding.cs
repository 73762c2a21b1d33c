using Autodesk.Revit.UI.Events;
using System;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Represents a Revit Command binding to Handle
    /// </summary>
    public class AddInCommandBinding
    {
        /// <summary>
        /// Command that every event accessor below registers against.
        /// </summary>
        private RevitCommandId m_revitCommandId; //!< This stores the RevitCommand ID
        private UIApplication m_uiApplication; // !< A link to the api UIApplication

        /// <summary>
        /// Gets the Revit command id.
        /// </summary>
        internal AddInCommandBinding(RevitCommandId revitCommandId, UIApplication uiApplication)
        {
            m_revitCommandId = revitCommandId;
            m_uiApplication = uiApplication;
        }

        public RevitCommandId RevitCommandId { get { return m_revitCommandId; } }

        #region commanding event
        /// <summary>
        /// Occurs before a Revit command is executed.
        /// </summary>
        public event EventHandler<BeforeExecutedEventArgs> BeforeExecuted
        {
            // Handlers are not stored on this object. They are registered with the UIApplication
            // under this command with the BeforeExecuted event type.
            add
            {
                RevitCommandId commandId = RevitCommandId;
                m_uiApplication.registerCommandEvent
                     (commandId, UIApplication.CommandEventType.BeforeExecuted, value);
                // Keeps the binding reachable until registration has finished.
                System.GC.KeepAlive(this);
            }
            // Removal goes through the UIApplication with the same command id and event type that
            // adding used.
            remove
            {
                RevitCommandId commandId = RevitCommandId;
                m_uiApplication.unRegisterCommandEvent
                     (commandId, UIApplication.CommandEventType.BeforeExecuted, value);
                System.GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Occurs after a Revit command is executed.
        /// </summary>
        public event EventHandler<ExecutedEventArgs> Executed
        {
            // Same pattern as BeforeExecuted, with the Executed event type.
            add
            {
                RevitCommandId commandId = RevitCommandId;
                m_uiApplication.registerCommandEvent
                     (commandId, UIApplication.CommandEventType.Executed, value);
                System.GC.KeepAlive(this);
            }
            remove
            {
                RevitCommandId commandId = RevitCommandId;
                m_uiApplication.unRegisterCommandEvent
                     (commandId, UIApplication.CommandEventType.Executed, value);
                System.GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Occurs when Revit queries for the state of the command to check if the command is enabled to run.
        /// </summary>
        public event EventHandler<CanExecuteEventArgs> CanExecute
        {
            // Same pattern as BeforeExecuted, with the CanExecute event type, which is queried to
            // decide whether the command may run.
            add
            {
                RevitCommandId commandId = RevitCommandId;
                m_uiApplication.registerCommandEvent
                     (commandId, UIApplication.CommandEventType.CanExecute, value);
                System.GC.KeepAlive(this);
            }
            remove
            {
                RevitCommandId commandId = RevitCommandId;
                m_uiApplication.unRegisterCommandEvent
                     (commandId, UIApplication.CommandEventType.CanExecute, value);
                System.GC.KeepAlive(this);
            }
        }
        #endregion
    }

    internal class RevitManagedAppStartupAgency
    {
    }
}
