// Stand-in for the CAD host's data-model API: LoadCombination, load cases and combinations joined with factors.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    public class LoadCombination : Element
    {
        private List<LoadComponent> m_components = new List<LoadComponent>();

        public LoadCombinationType Type { get; set; }

        public IList<LoadComponent> GetComponents() => new List<LoadComponent>(m_components);

        public void SetComponents(IList<LoadComponent> components) => m_components = new List<LoadComponent>(components);
    }
}
