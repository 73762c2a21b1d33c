// Stand-in for the CAD host's data-model API: FloorFace, a floor's top or bottom face.
namespace Autodesk.Revit.DB
{
    public enum FloorFace
    {
        Top,
        Bottom
    }
}
