/*
 * Lets a subclass take over a Revit command by looking up its id and binding handlers to it, and
 * later remove that binding. Register must run before Unregister, since the stored command id is
 * the only state linking them.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace NumberingUI.RevitCommandHandlers
{
    public abstract class RevitCommandHandler
    {
        private RevitCommandId m_revitCommand;
        private string m_cmdId;

        protected abstract void ExecuteCommand(UIApplication uiApp);

        public RevitCommandHandler(string cmdId)
        {
            m_cmdId = cmdId;
        }

        public void Register(UIControlledApplication application)
        {
            // An id that cannot be found yields null, and then nothing is bound.
            m_revitCommand = RevitCommandId.LookupCommandId(m_cmdId);

            if (m_revitCommand is not null)
            {
                AddInCommandBinding? binding = null;
                // If creating the binding throws, the exception is swallowed and the handler stays
                // unbound.
                try
                {
                    binding = application.CreateAddInCommandBinding(m_revitCommand);
                }
                catch
                {
                    binding = null;
                }

                if (binding is not null)
                {
                    binding.Executed += (s, e) =>
                    {
                        if (s is UIApplication uiApp)
                        {
                            ExecuteCommand(uiApp);
                        }
                    };

                    binding.CanExecute += (s, e) =>
                    {
                        // Enabled only when the sender is a UIApplication with an open document
                        // and the subclass check agrees.
                        e.CanExecute = s is UIApplication uiApp && uiApp.ActiveUIDocument is not null && CanExecuteCommand(uiApp);
                    };
                }
                else
                {
                    // Clearing the id makes Unregister skip a binding that was never created.
                    m_revitCommand = null;
                }
            }
        }

        public void Unregister(UIControlledApplication application)
        {
            if (m_revitCommand is not null)
            {
                application.RemoveAddInCommandBinding(m_revitCommand);
            }
        }

        protected virtual bool CanExecuteCommand(UIApplication uiApp) => true;
    }
}
