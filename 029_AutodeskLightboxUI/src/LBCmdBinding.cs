using Autodesk.Revit.UI;
using System.Windows.Input;

namespace Autodesk.LightboxUI
{
    /// <summary>
    /// Base for commands that override a built-in command id. The derived class supplies the
    /// availability check and the action; this class only wires them to the binding.
    /// </summary>
    public abstract class LBCmdBinding
    {
        protected void CanExecute(object obj, Autodesk.Revit.UI.Events.CanExecuteEventArgs args)
        {
            CanExecuteImpl(obj, args);
        }

        //the following 2 methods must be implemented in derived classes:

        protected abstract void ExecuteImpl(object obj, Autodesk.Revit.UI.Events.ExecutedEventArgs args);

        protected abstract void CanExecuteImpl(object obj, Autodesk.Revit.UI.Events.CanExecuteEventArgs args);

        //CommandBinding attribute
        protected AddInCommandBinding CommandBinding { get; }

        //default constructor for all derived objects
        //we expect as argument the command id string
        protected LBCmdBinding(UIControlledApplication application, string cmdId)
        {

            // When the id is unknown, no binding is made, CommandBinding stays null and neither
            // handler is ever called.
            RevitCommandId revitCmdId = RevitCommandId.LookupCommandId(cmdId);

            //look for command corresponding to the specified command id
            if (revitCmdId != null)
            {

                //create a AddInCommandBinding with the found command id each derived object
                //will expose its own command binding. On construction here in base we cannot
                //know the name of the command
                CommandBinding = application?.CreateAddInCommandBinding(revitCmdId);

                // CreateAddInCommandBinding is skipped when application is null, so a null binding
                // here means no events are hooked.
                if (CommandBinding != null)
                {

                    //capture the events

                    CommandBinding.CanExecute += CanExecute;

                    CommandBinding.Executed += Execute;
                }

            }

        }

        protected void Execute(object obj, Autodesk.Revit.UI.Events.ExecutedEventArgs args)
        {

            ExecuteImpl(obj, args);
        }


    }
}
