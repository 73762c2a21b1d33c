/*
 * Binds a Revit command id to add-in handlers, so subclasses supply what the command does while
 * this base decides when it is available. Register looks up the id, creates a binding and routes
 * its Executed and CanExecute events to ExecuteCommand, IsChecked and CanExecuteCommand.
 * Unregister removes the binding only if Register kept the command id, so Register must run first.
 */
using System;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.CommandHandlers
{
    public abstract class CommandHandlerBase
    {
        protected abstract void ExecuteCommand(UIApplication uiApp);

        private RevitCommandId m_revitCommand;

        private string m_cmdId;

        public CommandHandlerBase(string cmdId)
        {
            m_cmdId = cmdId;
        }

        public void Register(UIControlledApplication application)
        {
            // An unknown id leaves m_revitCommand null, so nothing is bound and Unregister later
            // does nothing.
            m_revitCommand = RevitCommandId.LookupCommandId(m_cmdId);
            if (m_revitCommand == null)
                return;

            AddInCommandBinding uiBinding = null;
            try
            {
                uiBinding = application.CreateAddInCommandBinding(m_revitCommand);
            }
            catch
            {
                // curious state.
                uiBinding = null;
            }

            if (uiBinding == null)
            {
                // Clearing the id keeps Unregister from removing a binding that was never created.
                m_revitCommand = null;
                return;
            }

            uiBinding.Executed += new EventHandler<ExecutedEventArgs>(
                (s, e) => {
                    // If the sender is not a UIApplication, the event is ignored and the command
                    // does not run.
                    var uiApp = s as UIApplication;
                    if (null != uiApp)
                    {
                        ExecuteCommand(uiApp);
                    }
                });

            uiBinding.CanExecute += new EventHandler<CanExecuteEventArgs>(
                (s, e) => {
                    var uiApp = s as UIApplication;
                    if (null != uiApp)
                    {
                        e.IsChecked = IsChecked(uiApp);
                    }

                    // The active-document check applies here even when a subclass overrides
                    // CanExecuteCommand without repeating it.
                    e.CanExecute = uiApp != null
                        && uiApp.ActiveUIDocument != null
                        && CanExecuteCommand(uiApp);
                });
        }

        public void Unregister(UIControlledApplication application)
        {
            if (m_revitCommand != null)
                application.RemoveAddInCommandBinding(m_revitCommand);
        }

        protected virtual bool CanExecuteCommand(UIApplication uiApp)
        {
            if (uiApp == null || uiApp.Application == null)
            {
                return false;
            }

            // Disable the command when the connected client is disabled.
            if (Utilities.IsFormaConnectedClientDisabled(uiApp.Application))
                return false;

            // A document that is still referenced but no longer valid also disables the command.
            if (uiApp.ActiveUIDocument == null || !uiApp.ActiveUIDocument.IsValidObject)
                return false;

            // check if it is logged in.
            return AdWebServicesBase.GetInstance().IsLoggedIn();
        }

        /// <summary>
        /// Defaults to unchecked; subclasses override this to show a toggle state.
        /// </summary>
        protected virtual bool IsChecked(UIApplication uiApp)
        {
            return false;
        }
    }
}
