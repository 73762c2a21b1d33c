/*
 * Binds a Revit add-in command, found by its string id, to handler code. Register looks the id up,
 * creates a binding and attaches Executed and CanExecute handlers that call the subclass hooks.
 * ExecuteCommand must be supplied by each subclass. CanExecuteCommand defaults to the web-services
 * login check, and IsChecked defaults to false. Unregister removes the binding only when Register
 * succeeded, so Register has to run first.
 */
using Autodesk.FCC.Abstractions;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Core.CommandHandlers;

public abstract class CommandHandlerBase
{
    private readonly string _cmdId;
    private readonly ICommandRegistry _registry;
    private readonly IAdWebServices _adWebServices;

    /// <summary>
    /// Stays null when the lookup or binding creation fails, which turns Unregister into a no-op.
    /// </summary>
    private IRevitCommandId? _command;

    protected CommandHandlerBase(string cmdId, ICommandRegistry registry, IAdWebServices adWebServices)
    {
        _cmdId = cmdId;
        _registry = registry;
        _adWebServices = adWebServices;
    }

    public void Register()
    {
        _command = _registry.LookupCommandId(_cmdId);
        if (_command == null)
            return;

        var cmdBinding = _registry.CreateAddInCommandBinding(_command);
        if (cmdBinding == null)
        {
            // Cleared so that Unregister never tries to remove a binding that was never created.
            _command = null;
            return;
        }

        cmdBinding.Executed += (_, e) => { ExecuteCommand(e.UIApplication); };
        cmdBinding.CanExecute += (_, e) =>
        {
            e.IsChecked = IsChecked(e.UIApplication);
            // Short-circuit order means CanExecuteCommand, and so the login check, runs only when
            // a valid active UI document exists.
            e.CanExecute = e.UIApplication.ActiveUIDocument != null && e.UIApplication.ActiveUIDocument.IsValidObject && CanExecuteCommand(e.UIApplication);
        };
    }

    public void Unregister()
    {
        if (_command != null)
            _registry.RemoveAddInCommandBinding(_command);
    }

    protected abstract void ExecuteCommand(IUIApplication uiApp);

    protected virtual bool CanExecuteCommand(IUIApplication uiApp) => _adWebServices.IsLoggedIn();
    protected virtual bool IsChecked(IUIApplication uiApp) => false;
}
