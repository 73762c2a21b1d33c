/*
 * Unit of work that ExternalEventsManager hands to a pooled handler.
 */
using Autodesk.Revit.UI;

namespace UserInterfaceUtility.Framework.APIHandlers
{
    public interface IExternalEventWorker
    {
        string GetName();
        void Execute(UIApplication revitApp);
    }
}
