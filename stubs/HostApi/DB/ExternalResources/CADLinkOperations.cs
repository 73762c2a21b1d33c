// Stand-in for the CAD host's data-model API: CADLinkOperations, the callbacks a server gives for CAD links.
namespace Autodesk.Revit.DB
{
    public class CADLinkOperations : APIObject
    {
        public IOnLocalLinkSharedCoordinatesSavedCallback SharedCoordinatesSavedCallback { get; private set; }

        public void SetOnLocalLinkSharedCoordinatesSavedCallback(IOnLocalLinkSharedCoordinatesSavedCallback callback) => SharedCoordinatesSavedCallback = callback;
    }
}
