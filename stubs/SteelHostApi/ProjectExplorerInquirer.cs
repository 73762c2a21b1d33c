// Stand-in for the steel host's managed API: the project explorer's questions about the drawing's building structures (in memory). The drawing is not connected to a shared database, so every panel and item counts as checked out.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.BuildingStructure;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel
{
    /// <summary>
    /// Answers project-explorer questions from the in-memory building structure manager: a
    /// structure is found by name, and each structure keeps one tree root per view kind. Name lists
    /// come from a depth-first walk of those trees, each child's name added before its own
    /// children; GetAllItems skips folder names but still descends into folders. The check-out,
    /// connection and xref-edit queries return fixed values and ignore their arguments. An unknown
    /// structure gives null, an empty list or false, and a next level index of 1. The highest and
    /// lowest levels come from sorting a structure's levels by their main work plane's altitude,
    /// and a level without a plane counts as altitude 0.
    /// </summary>
    public static class ProjectExplorerInquirer
    {
        internal static BuildingStructureManager Manager => BuildingStructureManager.getBuildingStructureManager();

        internal static BuildingStructureObject Structure(string name) => Manager.Find(name);

        public static IntPtr GetCurrentBuildingStructureManager() => new IntPtr(Manager.GetObjectId().AsOldId());

        public static string GetActiveStructureName() => Manager.CurrentBSO?.ItemName ?? "";

        public static List<BuildingStructureObject> GetStructures() => new List<BuildingStructureObject>(Manager.Structures);

        /// <summary>The root of the structure's tree of this kind; null for an unknown structure.</summary>
        public static BuildingStructureTreeObjectData GetTreeRoot(string structure, TreeViewType type)
        {
            BuildingStructureTreeObjectData root = null;
            Structure(structure)?.Trees.TryGetValue(type, out root);
            return root;
        }

        public static BuildingStructureTreeObjectData GetTreeNode(BuildingStructureTreeObjectData root, string name) => root?.Find(name);

        public static BuildingStructureTreeObjectData GetTreeParentNode(BuildingStructureTreeObjectData root, string name) => root?.ParentOf(name);

        /// <summary>Adds the names of the node's children (folders too when withFolders), and of their children when recursive.</summary>
        public static void GetSubItems(BuildingStructureTreeObjectData node, bool withFolders, bool recursive, ref List<string> names)
        {
            if (node == null)
                return;
            foreach (var child in node.Childs)
            {
                if (!child.IsFolder || withFolders)
                    names.Add(child.Name);
                if (recursive)
                    GetSubItems(child, withFolders, true, ref names);
            }
        }

        public static void GetSubFolders(BuildingStructureTreeObjectData node, bool recursive, ref List<string> names)
        {
            if (node == null)
                return;
            foreach (var child in node.Childs.Where(c => c.IsFolder))
            {
                names.Add(child.Name);
                if (recursive)
                    GetSubFolders(child, true, ref names);
            }
        }

        public static List<string> GetFolders(string structure, TreeViewType type)
        {
            var names = new List<string>();
            GetSubFolders(GetTreeRoot(structure, type), true, ref names);
            return names;
        }

        public static List<string> GetAllItems(string structure, TreeViewType type)
        {
            var names = new List<string>();
            GetSubItems(GetTreeRoot(structure, type), false, true, ref names);
            return names;
        }

        public static LevelObject GetLevelObject(string structure, string name) => Structure(structure)?.Find<LevelObject>(TreeViewType.kLevel, name);

        public static WorkingPlane GetWorkPlaneObject(string structure, string name) => Structure(structure)?.Find<WorkingPlane>(TreeViewType.kWorkPlane, name);

        public static ModelViewObject GetModelViewObject(string structure, string name) => Structure(structure)?.Find<ModelViewObject>(TreeViewType.kModelView, name);

        public static ObjectsGroup GetObjectsGroup(string structure, string name) => Structure(structure)?.Find<ObjectsGroup>(TreeViewType.kGroup, name);

        public static ObjectsQuery GetQueriesObject(string structure, string name) => Structure(structure)?.Find<ObjectsQuery>(TreeViewType.kQuery, name);

        /// <summary>The work planes the user made, the levels' main planes left out.</summary>
        public static List<string> GetUserWorkPlanesNames(string structure)
        {
            var s = Structure(structure);
            if (s == null)
                return new List<string>();
            var mains = new HashSet<WorkingPlane>(s.Items<LevelObject>(TreeViewType.kLevel).Select(l => l.MainWorkingPlane));
            return s.Items<WorkingPlane>(TreeViewType.kWorkPlane).Where(w => !mains.Contains(w)).Select(w => w.ItemName).ToList();
        }

        /// <summary>The upper current work plane's name (upper true) or the lower one's; empty when none.</summary>
        public static string GetCurrentWorkingPlaneName(bool upper)
        {
            var s = Manager.CurrentBSO;
            var plane = s == null ? null : upper ? s.CurrentUpperWorkingPlane : s.CurrentLowerWorkingPlane;
            return plane?.ItemName ?? "";
        }

        public static bool IsDwgConnectedToDatabase() => false;

        public static bool IsDuringXRefEdit() => false;

        public static bool IsPanelCheckedOut(string structure, TreeViewItemType type) => true;

        public static bool IsItemCheckedOut(string structure, string name, TreeViewItemType type) => true;

        public static bool IsItemPartiallyCheckedOut(string structure, string name, TreeViewItemType type) => false;

        public static FolderCheckOutStatus GetFolderCheckOutStatus(string structure, string folder, TreeViewType type) => FolderCheckOutStatus.kNotConnected;

        public static int GetNextLevelIndex(string structure) => (Structure(structure)?.LastLevelIndex ?? 0) + 1;

        public static void SetLastLevelIndex(string structure, int index)
        {
            var s = Structure(structure);
            if (s != null)
                s.LastLevelIndex = index;
        }

        /// <summary>True when another level stands on this one.</summary>
        public static bool LevelIsABaseLevel(string structure, string name)
        {
            var level = GetLevelObject(structure, name);
            return level != null && Structure(structure).Items<LevelObject>(TreeViewType.kLevel).Any(l => l.LevelBelow == level);
        }

        public static bool LevelHasABaseLevel(string structure, string name) => GetLevelObject(structure, name)?.LevelBelow != null;

        public static bool IsLevelPlaneParallelWithXoY(string structure, string name)
        {
            var plane = GetLevelObject(structure, name)?.MainWorkingPlane?.GeomPlane;
            return plane != null && plane.Normal.IsParallelTo(new Vector3d(0, 0, 1), new Tol(1e-5, 1e-5));
        }

        /// <summary>The level's main plane altitude; false when the structure has no such level.</summary>
        public static bool GetLevelAltitude(string structure, string name, out double altitude)
        {
            altitude = 0;
            var level = GetLevelObject(structure, name);
            return level != null && level.CalculateMainPlaneAbsoluteHeight(ref altitude) != 0;
        }

        public static LevelObject GetHighestLevel(string structure) => Levels(structure).LastOrDefault();

        public static LevelObject GetLowestLevel(string structure) => Levels(structure).FirstOrDefault();

        private static List<LevelObject> Levels(string structure) =>
            Structure(structure)?.Items<LevelObject>(TreeViewType.kLevel).OrderBy(l => l.MainWorkingPlane?.getAltitude() ?? 0).ToList() ?? new List<LevelObject>();
    }
}
