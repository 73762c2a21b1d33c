// Stand-in for the steel automation COM library: the stress-module joint coclass interface.
namespace AstSTEELAUTOMATIONLib
{
    public interface StressModuleJoint : IStressModuleJoint
    {
    }
}
