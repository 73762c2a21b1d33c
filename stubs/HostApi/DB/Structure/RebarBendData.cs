// Stand-in for the CAD host's data-model API: RebarBendData, the bend and hook data of a bar.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarBendData : APIObject
    {
    }
}
