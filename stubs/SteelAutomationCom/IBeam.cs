// Stand-in for the steel automation COM library: the interface of a beam.
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IBeam : IEqualPartObject
    {
        IProfType getProfType();
        CS3d getSysCSStart();
        CS3d getSysCSEnd();
        CS3d getSysCSMid();
        CS3d PhysicalCSStart { get; }
        CS3d PhysicalCSMid { get; }
        CS3d PhysicalCSEnd { get; }
        CS3d get_PhysicalCSAt(eBeamEnd End);
        Point3d StartPoint { get; }
        Point3d EndPoint { get; }
        CS3d cs { get; }
        double BeamOffsetX { get; set; }
        void getPhysMinMaxPointOnSystemline(out IPoint3d pMin, out IPoint3d pMax, out IPoint3d pMid);
        double StartLengthOffset { get; }
        double EndLengthOffset { get; }
        bool CrossSectionMirrored { get; set; }
        void getRefAxisWCS(eProfRefAxis refAxis, out IPoint3d ptWCS, out IVector3d vDir);
        void SetBeamRefAxis(eProfRefAxis refAxis);
        CS3d GetOuterCS(IAstObject pObj, ref eBeamEnd End);
        IAstModeler getAstModeler(eBodyContext context);
        BeamShortening addBeamShortening(eBeamEnd End, IPlane cutPlane);
        BeamMultiContourNotch addBeamMultiContourNotch(Role role, eBeamEnd End, IAugPolygon3d contour);
    }
}
