// Stand-in for the CAD host's data-model API: ComputationDataFor3DPathSet, what the host hands a 3D-path rebar server.
namespace Autodesk.Revit.DB.Structure
{
    public class ComputationDataFor3DPathSet : APIObject
    {
        internal XYZ PointToDeterminePositionFromPath { get; set; }

        public XYZ GetPointToDeterminePositionFromPath() => PointToDeterminePositionFromPath;
    }
}
