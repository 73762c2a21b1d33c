// Stand-in for the CAD host's data-model API: GeomObjectType, the kinds of fabrication object the host asks the steel model link to create or look up.
namespace Autodesk.Revit.DB.Steel
{
    public enum GeomObjectType
    {
        BEAM,
        JOINT,
        Plate,
        BoltPattern,
        AchorPattern,
        ShearStudPattern,
        Weld,
        Shortening,
        BeamCope,
        CornerCut,
        HolePattern,
        BeamMultiContourNotch,
        PlateContourNotch,
        StructConnection,
        Beam,
        kUNKNOWN,
        kBeam,
        kBeamCL,
        kColumn,
        kBracingWGC,
        kBracingHSS,
        kBracingPipe,
        kBracingRod,
        kStructuralConnection
    }
}
