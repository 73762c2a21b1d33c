// Stand-in for the CAD host's data-model API: IOpenFromCloudCallback.
namespace Autodesk.Revit.DB
{
    public interface IOpenFromCloudCallback
    {
    }
}
