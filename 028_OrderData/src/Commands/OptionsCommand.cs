using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using System;

namespace OrderData.Commands
{
    /// <summary>
    /// Event handling class to handle Revit UI command events.
    /// </summary>
    public class OptionsCommand : BaseCommandBinding
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public OptionsCommand(UIControlledApplication application)
              : base(application, s_optionsCommandId)
        {
        }

        /// <summary>
        /// Command Executed method.
        /// </summary>
        /// <param name="obj">Revit Application As in input parameter.</param>
        /// <param name="args">Revit Event Arguments.</param>
        protected override void Execute(Object obj, ExecutedEventArgs args)
        {
        }

        /// <summary>
        ///  Command event is triggered when the command begins to execute.
        ///  Override this method to set up conditions for command execution and tooltip control.
        /// </summary>
        /// <param name="args">CanExecuteEventArgs args</param>
        protected override bool IsCommandAvailable(CanExecuteEventArgs args)
        {
            // Same availability rule as the other commands: any project document, no family
            // documents.
            Autodesk.Revit.DB.Document doc = ((CommandEventArgs)args).ActiveDocument;
            return doc != null && doc.IsFamilyDocument == false;
        }

        /// <summary>
        /// The command id
        /// </summary>
        public static string s_optionsCommandId = "PLACEHOLDER";
    }

}
