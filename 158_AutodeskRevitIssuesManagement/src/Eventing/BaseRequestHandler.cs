/*
 * Abstract handler base: subclasses supply Execute, and GetName returns the simple name of the
 * concrete runtime type.
 */
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Issues.Management.Eventing
{
    public abstract class BaseRequestHandler : IRequestHandler
    {
        public abstract void Execute(IUIApplication uiApplication);

        public string GetName()
        {
            return this.GetType().Name;
        }
    }
}
