/*
 * Describes named, described work that runs against a Revit UIApplication.
 */
using Autodesk.Revit.UI;

namespace FabricationPartBrowser
{
    public interface IExternalEventWorker
    {
        string GetName();
        string GetDescription();

        void Execute(UIApplication revitApp);
    }
}
