/*
 * Exposes the read-write availability and checked flags that a command-state query hands to
 * handlers.
 */
#region Namespaces


#endregion

namespace Autodesk.Revit.APIUI.Wrappers.Events
{
    public interface ICanExecuteEventArgs
    {
        #region Public Properties
        bool CanExecute { get; set; }
        bool IsChecked { get; set; }
        #endregion
    }
}
