using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using System;
using System.Diagnostics.CodeAnalysis;

namespace OrderData.Commands
{
    /// <summary>
    /// Base command binding class provide a sound way to do command binding.
    /// </summary>
    [SuppressMessage("Style", "IDE0290:Use primary constructor", Justification = "Not reachable for net10.x.")]
    public abstract class BaseCommandBinding
    {
        #region Methods

        /// <summary>
        /// Sets the CanExecuteEventArgs based upon the application and the command availability.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="args"></param>
        protected void CanExecute(object obj, CanExecuteEventArgs args)
        {
            // The command is enabled only when the sender is a UIApplication and the subclass
            // allows it, so IsCommandAvailable may rely on a UIApplication context.
            args.CanExecute = (obj is UIApplication) && IsCommandAvailable(args);
        }

        /// <summary>
        /// 这是一个抽象的函数，继承的这个类需要实现这个方法
        /// Executes the specified command.
        /// </summary>
        /// <param name="obj">The command object</param>
        /// <param name="args">The executed event arguments object</param>
        protected abstract void Execute(object obj, ExecutedEventArgs args);

        /// <summary>
        /// 这是一个抽象的函数，继承的这个类需要实现这个方法
        /// Determines whether the command is available.
        /// </summary>
        /// <param name="args">The can execute event arguments.</param>
        /// <returns>True if the command is executable.</returns>
        protected abstract bool IsCommandAvailable(CanExecuteEventArgs args);
        #endregion Methods

        #region Prop
        /// <summary>
        /// Gets the AddIn command binding.
        /// </summary>
        protected AddInCommandBinding CommandBinding { get; }

        /// <summary>
        /// Gets the Revit command Id.
        /// </summary>
        public RevitCommandId CommandId { get; private set; }
        #endregion
        /// <summary>
        /// Binds the command.
        /// </summary>
        /// <param name="application">The controlled application.</param>
        /// <param name="cmdId">The Revit command Id.</param>
        protected BaseCommandBinding(UIControlledApplication application, string cmdId)
        {
            // LookupCommandId returns null for an unknown command name; in that case nothing is
            // bound and CommandBinding stays null.
            CommandId = RevitCommandId.LookupCommandId(cmdId);

            if (CommandId != null)
            {
                // The binding may be null when no application is given; subclasses must check
                // CommandBinding before using it.
                CommandBinding = application?.CreateAddInCommandBinding(CommandId);
                if (CommandBinding != null)
                {
                    // Handlers are attached once per instance, so building two bindings for the
                    // same command id subscribes twice.
                    CommandBinding.CanExecute += new EventHandler<CanExecuteEventArgs>(CanExecute);
                    CommandBinding.Executed += new EventHandler<ExecutedEventArgs>(Execute);
                }
            }
        }
    }
}
