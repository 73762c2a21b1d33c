/*
 * Works as flags: normal adds 1 and color adds 2, so PositionNormalColored is 1 + 2 = 3.
 */
namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D
{
    public enum VertexFormatBits
    {
        Position = 0,

        PositionNormal = 1,

        PositionColored = 2,

        PositionNormalColored = 3,
    }
}
