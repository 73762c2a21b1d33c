namespace Autodesk.Bim360.Revit.Addin.Support.Toolkit.CommunityToolkit.Mvvm.Input;

/// <summary>
/// A generic interface expanding <see cref="IRelayCommand"/> and providing an <see cref="ICommand"/> implementation
/// that also proxies input arguments to the wrapped <see cref="Delegate"/>s. See the <see cref="IRelayCommand"/> docs for more info.
/// </summary>
/// <typeparam name="T">Specifies the type of the input value.</typeparam>
public interface IRelayCommand<in T> : IRelayCommand
{
    /// <summary>
    /// Gets whether or not the current command can be executed.
    /// </summary>
    /// <param name="parameter">The input parameter.</param>
    /// <returns><see langword="true"/> if the command can be executed, otherwise <see langword="false"/>.</returns>
    bool CanExecute(T parameter);

    /// <summary>
    /// Executes the current command.
    /// </summary>
    /// <param name="parameter">The input parameter.</param>
    void Execute(T parameter);
}
