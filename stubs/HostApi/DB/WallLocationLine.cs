// Stand-in for the CAD host's data-model API: WallLocationLine, which line of a wall its location curve follows.
namespace Autodesk.Revit.DB
{
    public enum WallLocationLine
    {
        WallCenterline = 0,
        CoreCenterline = 1,
        FinishFaceExterior = 2,
        FinishFaceInterior = 3,
        CoreExterior = 4,
        CoreInterior = 5
    }
}
