// Stand-in for the CAD host's data-model API: MEPBuildingConstruction, the project's construction set: the constructions offered and the one chosen per building part.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Analysis
{
    public class MEPBuildingConstruction : Element
    {
        private readonly Dictionary<ConstructionType, Construction> m_chosen = new Dictionary<ConstructionType, Construction>();

        /// <summary>The constructions offered for each part, by name, as the model file gives them.</summary>
        public Dictionary<string, List<string>> Offered { get; set; } = new Dictionary<string, List<string>>();

        public ICollection<Construction> GetConstructions(ConstructionType type) =>
            (Offered.TryGetValue(type.ToString(), out List<string> names) ? names : new List<string>())
                .Select(n => new Construction(type + ":" + n, n)).ToList();

        /// <summary>The construction chosen for the part: the one set, else the first offered; null when none is offered.</summary>
        public Construction GetBuildingConstruction(ConstructionType type) =>
            m_chosen.TryGetValue(type, out Construction chosen) ? chosen : GetConstructions(type).FirstOrDefault();

        private readonly HashSet<ConstructionType> m_overridden = new HashSet<ConstructionType>();

        /// <summary>Whether the part's chosen construction overrides the construction of the building elements themselves.</summary>
        public bool GetBuildingConstructionOverride(ConstructionType type) => m_overridden.Contains(type);

        public void SetBuildingConstructionOverride(ConstructionType type, bool isOverridden)
        {
            bool was = m_overridden.Contains(type);
            Modify(() => { if (was) m_overridden.Add(type); else m_overridden.Remove(type); });
            if (isOverridden) m_overridden.Add(type); else m_overridden.Remove(type);
        }

        /// <summary>Chooses the construction for the part; null keeps the current one.</summary>
        public void SetBuildingConstruction(ConstructionType type, Construction construction)
        {
            if (construction == null)
                return;
            bool had = m_chosen.TryGetValue(type, out Construction old);
            Modify(() => { if (had) m_chosen[type] = old; else m_chosen.Remove(type); });
            m_chosen[type] = construction;
        }
    }
}
