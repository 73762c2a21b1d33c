// Stand-in for the CAD host's data-model API: DuctInsulationType, a type of duct insulation.
namespace Autodesk.Revit.DB.Mechanical
{
    public class DuctInsulationType : ElementType
    {
    }
}
