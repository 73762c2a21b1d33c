// Stand-in for the CAD host's data-model API: RebarShapeMultiplanarDefinition, the out-of-plane part of a rebar shape.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarShapeMultiplanarDefinition : APIObject
    {
    }
}
