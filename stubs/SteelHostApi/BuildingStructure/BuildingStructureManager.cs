// Stand-in for the steel host's managed API: the drawing's building-structure manager, holding its structures (in memory) and the active one.
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public class BuildingStructureManager : FilerObject
    {
        private static BuildingStructureManager s_Current;

        internal readonly List<BuildingStructureObject> Structures = new List<BuildingStructureObject>();

        public static BuildingStructureManager getBuildingStructureManager()
        {
            lock (typeof(BuildingStructureManager))
                return s_Current ?? (s_Current = new BuildingStructureManager());
        }

        /// <summary>The active structure; null when the drawing has none.</summary>
        public BuildingStructureObject CurrentBSO { get; internal set; }

        public string GetStructureName(BuildingStructureObject structure) => structure.ItemName;

        internal BuildingStructureObject Find(string name) => Structures.Find(s => s.ItemName == name);
    
        /// <summary>The drawing's structures as a list; null when the drawing has none.</summary>
        public BuildingStructureList ListObject => Structures.Count == 0 ? null : new BuildingStructureList(this);
}
}
