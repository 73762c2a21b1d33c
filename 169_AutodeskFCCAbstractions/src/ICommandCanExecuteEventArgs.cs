namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Provides arguments to the listener of the CanExecute event of
    /// the IAddInCommandBinding interface.
    /// </summary>
    public interface ICommandCanExecuteEventArgs
    {
        /// <summary>
        /// A reference to the UIApplication.
        /// </summary>
        public IUIApplication UIApplication { get; }

        /// <summary>
        /// Is the command checked or not?
        /// This Set API is obsolete. Please refer to AddInCommand class to set up checked status.
        /// </summary>
        bool IsChecked { get; set; }

        /// <summary>
        /// Can the command be executed or not?
        /// </summary>
        public bool CanExecute { get; set; }
    }
}
