// Stand-in for the CAD host's data-model API: PointCloudInstance.
namespace Autodesk.Revit.DB
{
    public class PointCloudInstance : Element
    {
    }
}
