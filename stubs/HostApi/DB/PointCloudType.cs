// Stand-in for the CAD host's data-model API: PointCloudType.
namespace Autodesk.Revit.DB
{
    public class PointCloudType : ElementType
    {
    }
}
