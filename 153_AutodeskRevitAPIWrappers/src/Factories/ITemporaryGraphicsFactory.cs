/*
 * Creates the parts of in-canvas temporary graphics: control data built from an image path and a
 * point, the multi-server handler service, and a manager for one document.
 */
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.ExternalService;

namespace Autodesk.Revit.API.Wrappers.Factories
{
    public interface ITemporaryGraphicsFactory
    {
        IInCanvasControlData CreateInCanvasControlData(string imagePath, IXYZ xyz);

         IMultiServerService CreateHandlerService();

        ITemporaryGraphicsManager GetManager(IDocument document);
    }
}
