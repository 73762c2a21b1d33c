namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Represents the registry for commands that might be invoked from the UI.
    /// </summary>
    public interface ICommandRegistry
    {
        /// <summary>
        /// Retrieves the well-known command identifier for the specified unascii command id.
        /// Throws ArgumentException if commandIdString is not an unascii string.
        /// Throws ArgumentNullException if the commandIdString is null.
        /// </summary>
        /// <param name="commandIdString">The unascii string id.</param>
        /// <returns>The command id.</returns>
        IRevitCommandId LookupCommandId(string commandIdString);

        /// <summary>
        /// Creates a new command binding of a well-known command to
        /// an external command.  Override RevitCommand.Execute to handle
        /// command invocation
        /// Throws ArgumentException if commandId has been removed by
        /// another external application.
        /// </summary>
        IAddInCommandBinding CreateAddInCommandBinding(IRevitCommandId commandId);

        /// <summary>
        /// Removes the command binding to the specified well-known command.
        /// </summary>
        /// <param name="commandId">The id of the command to remove.</param>
        void RemoveAddInCommandBinding(IRevitCommandId commandId);
    }
}
