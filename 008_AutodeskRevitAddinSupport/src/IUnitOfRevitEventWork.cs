/*
 * Declares work that runs against the IUIApplication with a cancellation token.
 */
using System.Threading;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Addin.Support
{
    public interface IUnitOfRevitEventWork
    {
        void Execute(IUIApplication app, CancellationToken ct);
    }
}
