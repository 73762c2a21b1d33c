// Stand-in for the CAD host's data-model API: IGetLocalPathForOpenCallback.
namespace Autodesk.Revit.DB
{
    public interface IGetLocalPathForOpenCallback
    {
        string GetLocalPathForOpen(ExternalResourceReference desiredReference);
    }
}
