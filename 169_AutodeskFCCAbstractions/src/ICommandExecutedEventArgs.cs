namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Provides arguments to the listener of the Executed event of
    /// the IAddInCommandBinding interface.
    /// </summary>
    public interface ICommandExecutedEventArgs
    {
        /// <summary>
        /// A reference to the IUIApplication.
        /// </summary>
        public IUIApplication UIApplication { get; }

    }
}
