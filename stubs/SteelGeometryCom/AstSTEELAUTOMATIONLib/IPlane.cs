// Stand-in for the steel automation COM library's declaration of the geometry library's plane interface (the same COM interface).
namespace AstSTEELAUTOMATIONLib
{
    public interface IPlane
    {
        DSCGEOMCOMLib.Point3d PointOnPlane { get; }
        DSCGEOMCOMLib.Vector3d Normal { get; }
    }
}
