using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace RouteAnalysisUI.Commands
{
    /// <summary>
    /// Binds one of the host's route-analysis commands. The command is available in a project
    /// document that is not in a transaction; a binding that handles the command runs
    /// Execute in place of the host's own command.
    /// </summary>
    public abstract class AnalysisCmdBinding
    {
        protected AnalysisCmdBinding(UIControlledApplication application, string commandName, bool handlesExecution)
        {
            RevitCommandId commandId = RevitCommandId.LookupCommandId(commandName);
            Binding = application.CreateAddInCommandBinding(commandId);
            Binding.CanExecute += OnCanExecute;
            if (handlesExecution)
            {
                Binding.Executed += OnExecuted;
            }
        }

        protected AddInCommandBinding Binding { get; }

        protected virtual void Execute(Document doc)
        {
        }

        private void OnCanExecute(object sender, CanExecuteEventArgs e)
        {
            Document doc = e.ActiveDocument;
            e.CanExecute = doc != null && !doc.IsFamilyDocument && !doc.IsModifiable;
        }

        private void OnExecuted(object sender, ExecutedEventArgs e)
        {
            if (e.ActiveDocument != null)
            {
                Execute(e.ActiveDocument);
            }
        }
    }
}
