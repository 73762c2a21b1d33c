// Stand-in for the steel host's managed API: the list of a drawing's building structures.
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public class BuildingStructureList
    {
        private readonly BuildingStructureManager m_manager;

        internal BuildingStructureList(BuildingStructureManager manager)
        {
            m_manager = manager;
        }

        public List<BuildingStructureObject> Structures => new List<BuildingStructureObject>(m_manager.Structures);

        public string GetStructureName(BuildingStructureObject structure) => m_manager.GetStructureName(structure);
    }
}
