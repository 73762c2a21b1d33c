// Stand-in for the CAD host's data-model API: TessellatedShapeBuilderTarget, what the tessellated shape builder must make.
namespace Autodesk.Revit.DB
{
    public enum TessellatedShapeBuilderTarget
    {
        AnyGeometry,
        Solid,
        Mesh
    }
}
