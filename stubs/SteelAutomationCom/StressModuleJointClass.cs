// Stand-in for the steel automation COM library: a joint of the in-memory model with its parameters, load cases and design-module data.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace AstSTEELAUTOMATIONLib
{
    public class StressModuleJointClass : JointClass, StressModuleJoint
    {
        private readonly Dictionary<string, object> m_moduleData = new Dictionary<string, object>();

        public StressModuleJointClass(AstModel model, string jointName) : base(model, null)
        {
            JointName = jointName;
        }

        public string JointName { get; }
        public IUnitsManager Units { get; } = new UnitsManagerClass();
        public bool UseDetailedTorsors { get; set; }
        public Dictionary<string, object> Parameters { get; } = new Dictionary<string, object>();
        public List<StressLoadCase> LoadCases { get; } = new List<StressLoadCase>();
        public StressLoadCase SimpleMaxTorsor { get; set; } = new StressLoadCase { Name = "SimpleMax" };
        /// <summary>Folder the design modules write their reports to.</summary>
        public string OutputFolder { get; set; } = Path.GetTempPath();

        public object GetParameter(string name) { object v; return Parameters.TryGetValue(name, out v) ? v : null; }
        public StressLoadCase[] GetJointNSAModuleLoadingCases(INodeStressAppModule module) { return LoadCases.ToArray(); }
        public StressLoadCase GetSimpleMaxTorsor(int inputIndex) { return SimpleMaxTorsor; }

        public object GetJointNSAModuleSpecificData(INodeStressAppModule module, string name)
        {
            object v;
            return m_moduleData.TryGetValue(module.ModuleName + "/" + name, out v) ? v : null;
        }

        public void SetJointNSAModuleSpecificData(INodeStressAppModule module, object value, string name)
        {
            m_moduleData[module.ModuleName + "/" + name] = value;
        }

        public string GetModuleOutputFileName(INodeStressAppModule module)
        {
            return Path.Combine(OutputFolder, JointName + "_" + Handle + "_" + module.ModuleName.Replace(' ', '_'));
        }
    }
}
