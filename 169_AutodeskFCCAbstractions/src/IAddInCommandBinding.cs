using System;

namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Represents a command binding for ExternalCommands, i.e., a connection from
    /// Revit's UI to a specific pair (ExternalApplication, CommandId).
    /// Note: This is an abstraction over Revit's internal command binding functionality.
    /// </summary>
    public interface IAddInCommandBinding
    {
        /// <summary>
        /// Raised when the bound command runs.
        /// </summary>
        event EventHandler<ICommandExecutedEventArgs> Executed;

        /// <summary>
        /// Raised to ask whether the bound command may run; the handler sets CanExecute on the
        /// args.
        /// </summary>
        event EventHandler<ICommandCanExecuteEventArgs> CanExecute;
    }
}
