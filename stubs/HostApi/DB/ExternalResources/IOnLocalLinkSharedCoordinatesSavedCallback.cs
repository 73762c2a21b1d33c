// Stand-in for the CAD host's data-model API: IOnLocalLinkSharedCoordinatesSavedCallback.
namespace Autodesk.Revit.DB
{
    public interface IOnLocalLinkSharedCoordinatesSavedCallback
    {
        void OnLocalLinkSharedCoordinatesSaved(ExternalResourceReference changedReference);
    }
}
