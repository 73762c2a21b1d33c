using System.Windows.Input;

namespace Autodesk.Bim360.Revit.Addin.Support.Toolkit.CommunityToolkit.Mvvm.Input;

/// <summary>
/// An interface expanding <see cref="ICommand"/> with the ability to raise its
/// <see cref="ICommand.CanExecuteChanged"/> event externally.
/// </summary>
public interface IRelayCommand : ICommand
{
    /// <summary>
    /// Notifies that the <see cref="ICommand.CanExecute"/> property has changed.
    /// </summary>
    /// <remarks>
    /// This method must be called manually whenever a condition has changed that would cause <see cref="ICommand.CanExecute"/> to now return
    /// a different value. For instance, when a selection changes so that a different range of items are now selected in a <see cref="System.Windows.Controls.ListBox"/>.
    /// </remarks>
    void NotifyCanExecuteChanged();
}
