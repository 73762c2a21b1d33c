// Stand-in for the steel automation COM library: the interface of a weld point.
namespace AstSTEELAUTOMATIONLib
{
    public interface IWeld : IAstObject
    {
        eAssembleLocation AssemblyLocation { get; set; }
        void ChangeSeamType(eWeldSeam seam, eWeldType type, eWeldSurface surface, eWeldSeamExecType exec, double thickness, double offset);
        void ChangeWeldInfos(double length, int continuous, string text);
        void Connect(AstObjectsArr objects, eAssembleLocation location);
    }
}
