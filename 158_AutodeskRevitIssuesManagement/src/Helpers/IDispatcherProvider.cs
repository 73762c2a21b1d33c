/*
 * Sets up and resolves the dispatcher adapter used to run work.
 */
namespace Autodesk.Revit.Issues.Management.Helpers;

public interface IDispatcherProvider
{
    void Initialize();
    IDispatcherAdapter ResolveDispatcher();
}
