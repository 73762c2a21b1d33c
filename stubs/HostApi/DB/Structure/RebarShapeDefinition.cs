// Stand-in for the CAD host's data-model API: RebarShapeDefinition, the geometry rule of a rebar shape.
namespace Autodesk.Revit.DB.Structure
{
    public abstract class RebarShapeDefinition : APIObject
    {
    }
}
