// Stand-in for the steel automation COM library: the interface of a bolt pattern.
namespace AstSTEELAUTOMATIONLib
{
    public interface IBolt : IAstObject
    {
        string norm { get; }
        string Grade { get; }
        double ScrewDiameter { get; }
        string BoltSet { get; set; }
        double BindingLength { get; set; }
        double BindingLengthAddition { get; set; }
        double ScrewLength { get; set; }
        eAssembleLocation AssemblyLocation { get; set; }
        void SetHoleTolerance(double tolerance, bool overrideDefault);
        void ChangeHole(IAstObject holesOn, BoltHoleDefinition hole);
        void Connect(AstObjectsArr objects, eAssembleLocation location);
    }
}
