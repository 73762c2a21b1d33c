// Stand-in for the steel automation COM library: a joint as a design module sees it (parameters, load cases, module data).
namespace AstSTEELAUTOMATIONLib
{
    public interface IStressModuleJoint : IJoint
    {
        string JointName { get; }
        IUnitsManager Units { get; }
        bool UseDetailedTorsors { get; }
        object GetParameter(string name);
        StressLoadCase[] GetJointNSAModuleLoadingCases(INodeStressAppModule module);
        StressLoadCase GetSimpleMaxTorsor(int inputIndex);
        object GetJointNSAModuleSpecificData(INodeStressAppModule module, string name);
        void SetJointNSAModuleSpecificData(INodeStressAppModule module, object value, string name);
        string GetModuleOutputFileName(INodeStressAppModule module);
    }
}
