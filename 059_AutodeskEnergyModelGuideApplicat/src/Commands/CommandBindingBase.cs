using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace Autodesk.EnergyModelGuide.Application.Commands
{
    /// <summary>
    /// Base class for command bindings that are used to hook into events of a pushbutton.
    /// </summary>  
    public abstract class CommandBindingBase
    {
        /// <summary>
        /// Binding used to register the events with.
        /// </summary>
        protected AddInCommandBinding? CommandBinding { get; }

        /// <summary>
        /// Id of the Revit command used in the push button.
        /// </summary>
        public RevitCommandId CommandId { get; private set; } = null!;

        /// <summary>
        /// Constructor registering the event handlers for the command.
        /// </summary>
        /// <param name="application">Controlled application.</param>
        /// <param name="cmdId">Command Id to be executed. Must contain the "ID_" prefix.</param>
        protected CommandBindingBase(UIControlledApplication? application, string cmdId)
        {
            // If the id is not registered, no binding is created and the command events are never
            // hooked.
            CommandId = RevitCommandId.LookupCommandId(cmdId);

            if(CommandId is not null)
            {
                // A null application also leaves CommandBinding null, so no handlers are attached.
                CommandBinding = application?.CreateAddInCommandBinding(CommandId);

                if (CommandBinding is not null)
                {
                    // Register the event handlers.
                    CommandBinding.BeforeExecuted += OnBeforeExecute;
                    CommandBinding.CanExecute += OnCanExecute;
                    CommandBinding.Executed += OnExecuted;
                }
            }
        }

        private void OnBeforeExecute(object? sender, BeforeExecutedEventArgs args)
        {
            // The sender is cast with 'as', so implementations must handle a null UIApplication.
            BeforeExecuteImpl(sender as UIApplication, args);
        }

        private void OnCanExecute(object? sender, CanExecuteEventArgs args)
        {
            // Whatever CanExecuteImpl returns directly controls whether Revit enables the button.
            args.CanExecute = CanExecuteImpl(sender as UIApplication, args);
        }

        private void OnExecuted(object? sender, ExecutedEventArgs args)
        {
            ExecuteImpl(sender as UIApplication, args);
        }

        protected abstract void BeforeExecuteImpl(UIApplication? uiApp, BeforeExecutedEventArgs args);

        protected abstract void ExecuteImpl(UIApplication? uiApp, ExecutedEventArgs args);

        protected abstract bool CanExecuteImpl(UIApplication? uiApp, CanExecuteEventArgs args);
    }
}
