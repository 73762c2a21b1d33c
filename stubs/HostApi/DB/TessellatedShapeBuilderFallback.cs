// Stand-in for the CAD host's data-model API: TessellatedShapeBuilderFallback, what the builder makes when the target can't be made.
namespace Autodesk.Revit.DB
{
    public enum TessellatedShapeBuilderFallback
    {
        Abort,
        Mesh,
        Salvage
    }
}
