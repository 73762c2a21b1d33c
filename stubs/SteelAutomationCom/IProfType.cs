// Stand-in for the steel automation COM library: the interface of a beam's profile (section).
namespace AstSTEELAUTOMATIONLib
{
    public interface IProfType
    {
        double getGeometricalData(eProfCommonData data);
        DSCGEOMCOMLib.Extents getGeomExtents();
        string getKey();
        string getSectionName();
        void getSectionClass(out string className, out string RTLName, out string TypeName);
    }
}
