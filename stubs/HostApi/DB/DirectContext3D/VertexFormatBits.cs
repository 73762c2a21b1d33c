// Stand-in for the CAD host's direct 3D drawing API: VertexFormatBits.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public enum VertexFormatBits
    {
        Position,
        PositionNormal,
        PositionColored,
        PositionNormalColored
    }
}
