// Stand-in for the CAD host's data-model API: DisplayStyle.
namespace Autodesk.Revit.DB
{
    public enum DisplayStyle
    {
        Undefined,
        Wireframe,
        HLR,
        Shading,
        ShadingWithEdges,
        Rendering,
        Realistic,
        FlatColors,
        RealisticWithEdges,
        Raytrace
    }
}
