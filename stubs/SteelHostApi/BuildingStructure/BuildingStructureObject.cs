// Stand-in for the steel host's managed API: a building structure: its levels, model views, groups, queries and work planes, each kind in a tree of folders.
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public class BuildingStructureObject : FilerObject
    {
        internal readonly Dictionary<TreeViewType, BuildingStructureTreeObjectData> Trees = new Dictionary<TreeViewType, BuildingStructureTreeObjectData>();
        internal int LastLevelIndex;

        internal BuildingStructureObject(BuildingStructureManager parent, string name)
        {
            Parent = parent;
            ItemName = name;
            foreach (TreeViewType t in new[] { TreeViewType.kLevel, TreeViewType.kModelView, TreeViewType.kGroup, TreeViewType.kQuery, TreeViewType.kWorkPlane })
                Trees[t] = new BuildingStructureTreeObjectData(name, null);
        }

        public BuildingStructureManager Parent { get; }

        public LevelObject CurrentLevel { get; internal set; }
        public WorkingPlane CurrentUpperWorkingPlane { get; internal set; }
        public WorkingPlane CurrentLowerWorkingPlane { get; internal set; }

        public override eObjectType Type() => eObjectType.kStructureObject;

        public string GetStructureItemName(FilerObject item) => item.ItemName;

        public void SetStructureItemName(FilerObject item, string name) => item.ItemName = name;

        /// <summary>The objects of one tree, folders left out.</summary>
        internal IEnumerable<T> Items<T>(TreeViewType tree) where T : FilerObject
        {
            foreach (var node in Trees[tree].All())
                if (node.RelatedObject is T item)
                    yield return item;
        }

        internal T Find<T>(TreeViewType tree, string name) where T : FilerObject
        {
            foreach (var item in Items<T>(tree))
                if (item.ItemName == name)
                    return item;
            return null;
        }
    
        /// <summary>The structure's tree of levels.</summary>
        public BuildingStructureTreeObjectData LevelTreeObject => Trees[TreeViewType.kLevel];
}
}
