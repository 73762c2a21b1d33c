// Stand-in for the CAD host's data-model API: DuctFittingAndAccessoryData.
namespace Autodesk.Revit.DB.Mechanical
{
    public class DuctFittingAndAccessoryData : APIObject
    {
    }
}
