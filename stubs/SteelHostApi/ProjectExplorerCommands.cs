// Stand-in for the steel host's managed API: the project explorer's commands on the drawing's building structures (in memory). Commands that need the user to pick objects or fill a host dialog find nothing picked and change nothing; check-outs have nothing to do, as the drawing is not connected to a shared database.
using System.Linq;
using Autodesk.AdvanceSteel.BuildingStructure;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel
{
    public static class ProjectExplorerCommands
    {
        private static BuildingStructureManager Manager => ProjectExplorerInquirer.Manager;

        /// <summary>Adds a structure and makes it the active one.</summary>
        public static BuildingStructureObject CreateStructure(string name)
        {
            var s = new BuildingStructureObject(Manager, name);
            Manager.Structures.Add(s);
            Manager.CurrentBSO = s;
            return s;
        }

        public static void DeleteStructure(string name)
        {
            var s = Manager.Find(name);
            if (s == null)
                return;
            Manager.Structures.Remove(s);
            if (Manager.CurrentBSO == s)
                Manager.CurrentBSO = Manager.Structures.FirstOrDefault();
        }

        public static void ActivateStructure(string name) => Manager.CurrentBSO = Manager.Find(name) ?? Manager.CurrentBSO;

        /// <summary>Adds a level whose main work plane is at the altitude, standing on the reference level.</summary>
        public static LevelObject CreateLevelAbove(string structure, string name, double height, string referenceLevel, double altitude)
        {
            var s = ProjectExplorerInquirer.Structure(structure);
            if (s == null || s.Find<LevelObject>(TreeViewType.kLevel, name) != null)
                return null;
            var level = AddLevel(s, name, altitude);
            level.LevelBelow = s.Find<LevelObject>(TreeViewType.kLevel, referenceLevel);
            return level;
        }

        /// <summary>Adds a level at the altitude under the reference level, which then stands on it.</summary>
        public static LevelObject CreateLevelBelow(string structure, string name, double height, double altitude, string referenceLevel)
        {
            var s = ProjectExplorerInquirer.Structure(structure);
            if (s == null || s.Find<LevelObject>(TreeViewType.kLevel, name) != null)
                return null;
            var level = AddLevel(s, name, altitude);
            var above = s.Find<LevelObject>(TreeViewType.kLevel, referenceLevel);
            if (above != null)
            {
                level.LevelBelow = above.LevelBelow;
                above.LevelBelow = level;
            }
            return level;
        }

        public static LevelObject CopyLevelAbove(LevelObject level, string name, double altitude) => CopyLevel(level, name, altitude, true);

        public static LevelObject CopyLevelBelow(LevelObject level, string name, double altitude) => CopyLevel(level, name, altitude, false);

        private static LevelObject CopyLevel(LevelObject level, string name, double altitude, bool above)
        {
            if (level?.Parent == null || level.Parent.Find<LevelObject>(TreeViewType.kLevel, name) != null)
                return null;
            var copy = AddLevel(level.Parent, name, altitude);
            if (above)
                copy.LevelBelow = level;
            else
            {
                copy.LevelBelow = level.LevelBelow;
                level.LevelBelow = copy;
            }
            return copy;
        }

        private static LevelObject AddLevel(BuildingStructureObject s, string name, double altitude)
        {
            var plane = new WorkingPlane { Parent = s, ItemName = name };
            plane.setAltitude(altitude);
            var level = new LevelObject { Parent = s, ItemName = name, MainWorkingPlane = plane };
            level.ModelView = new ModelViewObject { Parent = s, ItemName = name, Level = level };
            s.Trees[TreeViewType.kLevel].Childs.Add(new BuildingStructureTreeObjectData(name, level));
            s.Trees[TreeViewType.kWorkPlane].Childs.Add(new BuildingStructureTreeObjectData(name, plane));
            s.Trees[TreeViewType.kModelView].Childs.Add(new BuildingStructureTreeObjectData(name, level.ModelView));
            return level;
        }

        /// <summary>Deletes the level with its main plane and model view; levels standing on it then stand on the level below it.</summary>
        public static void DeleteLevel(string structure, string name, bool inquire)
        {
            var s = ProjectExplorerInquirer.Structure(structure);
            var level = s?.Find<LevelObject>(TreeViewType.kLevel, name);
            if (level == null)
                return;
            foreach (var other in s.Items<LevelObject>(TreeViewType.kLevel).Where(l => l.LevelBelow == level).ToList())
                other.LevelBelow = level.LevelBelow;
            if (s.CurrentLevel == level)
                s.CurrentLevel = null;
            level.MainWorkingPlane?.DelFromDb();
            level.ModelView?.DelFromDb();
            level.DelFromDb();
        }

        /// <summary>Makes the level current ("" for none); false when the structure has no such level.</summary>
        public static bool ActivateLevel(string structure, string name)
        {
            var s = ProjectExplorerInquirer.Structure(structure);
            if (s == null)
                return false;
            if (name == "")
            {
                s.CurrentLevel = null;
                return true;
            }
            var level = s.Find<LevelObject>(TreeViewType.kLevel, name);
            if (level == null)
                return false;
            s.CurrentLevel = level;
            s.CurrentUpperWorkingPlane = level.MainWorkingPlane;
            return true;
        }

        /// <summary>Makes the named plane of the active structure the upper (upper true) or lower current plane; null for none.</summary>
        public static void ActivateWorkPlane(string name, bool upper)
        {
            var s = Manager.CurrentBSO;
            if (s == null)
                return;
            var plane = name == null ? null : s.Find<WorkingPlane>(TreeViewType.kWorkPlane, name);
            if (upper)
                s.CurrentUpperWorkingPlane = plane;
            else
                s.CurrentLowerWorkingPlane = plane;
        }

        /// <summary>Adds a folder under the parent node (the tree's root when null); null when the structure is unknown.</summary>
        public static BuildingStructureTreeObjectData CreateFolder(string structure, string name, BuildingStructureTreeObjectData parent, TreeViewType type, bool checkOut = false)
        {
            var root = ProjectExplorerInquirer.GetTreeRoot(structure, type);
            if (root == null)
                return null;
            var folder = new BuildingStructureTreeObjectData(name, null);
            (parent ?? root).Childs.Add(folder);
            return folder;
        }

        /// <summary>Removes the node; its children move to its parent.</summary>
        public static void RemoveTreeNode(string structure, TreeViewType type, string name)
        {
            var root = ProjectExplorerInquirer.GetTreeRoot(structure, type);
            var parent = root?.ParentOf(name);
            if (parent == null)
                return;
            int i = parent.Childs.FindIndex(c => c.Name == name);
            var node = parent.Childs[i];
            parent.Childs.RemoveAt(i);
            parent.Childs.InsertRange(i, node.Childs);
        }

        /// <summary>Moves the node into the target node (intoTarget) or right after it; false when either is missing or the target lies inside the node.</summary>
        public static bool DropNodeOn(string structure, TreeViewType type, string name, string target, bool intoTarget)
        {
            var root = ProjectExplorerInquirer.GetTreeRoot(structure, type);
            var node = root?.Find(name);
            var targetNode = target == null ? null : root.Find(target);
            if (node == null || targetNode == null || targetNode == node || node.Find(target) != null)
                return false;
            var from = root.ParentOf(name);
            from.Childs.Remove(node);
            if (intoTarget)
                targetNode.Childs.Add(node);
            else
            {
                var to = root.ParentOf(target);
                to.Childs.Insert(to.Childs.IndexOf(targetNode) + 1, node);
            }
            return true;
        }

        public static ObjectsGroup CreateGroup(string name, string folder) => Add(new ObjectsGroup(), TreeViewType.kGroup, name, folder);

        public static ModelViewObject CreateModelView()
        {
            var s = Manager.CurrentBSO;
            return s == null ? null : Add(new ModelViewObject(), TreeViewType.kModelView, "Model view " + (s.Items<ModelViewObject>(TreeViewType.kModelView).Count() + 1), null);
        }

        private static T Add<T>(T item, TreeViewType type, string name, string folder) where T : BuildingStructureItem
        {
            var s = Manager.CurrentBSO;
            if (s == null || s.Find<T>(type, name) != null)
                return null;
            item.Parent = s;
            item.ItemName = name;
            var root = s.Trees[type];
            var parent = string.IsNullOrEmpty(folder) ? root : root.Find(folder) ?? root;
            parent.Childs.Add(new BuildingStructureTreeObjectData(name, item));
            return item;
        }

        /// <summary>Shows or hides the named object of the active structure (a level with its model view).</summary>
        public static void TurnItemOnOff(string name, bool turnOn, TreeViewType type) => Turn(Manager.CurrentBSO?.Find<BuildingStructureItem>(type, name), turnOn);

        private static void Turn(BuildingStructureItem item, bool turnOn)
        {
            if (item == null)
                return;
            item.Visible = turnOn ? 1 : 0;
            if (item is LevelObject level && level.ModelView != null)
                level.ModelView.Visible = item.Visible;
        }

        public static void TurnAllLevelsOnOff(string structure, bool turnOn) => TurnAll(structure, TreeViewType.kLevel, turnOn);

        public static void TurnAllModelViewOnOff(string structure, bool turnOn) => TurnAll(structure, TreeViewType.kModelView, turnOn);

        public static void TurnAllGroupsOnOff(string structure, bool turnOn) => TurnAll(structure, TreeViewType.kGroup, turnOn);

        public static void TurnAllQueriesOnOff(string structure, bool turnOn) => TurnAll(structure, TreeViewType.kQuery, turnOn);

        private static void TurnAll(string structure, TreeViewType type, bool turnOn)
        {
            var s = ProjectExplorerInquirer.Structure(structure);
            if (s != null)
                foreach (var item in s.Items<BuildingStructureItem>(type))
                    Turn(item, turnOn);
        }

        public static void TurnModelViewBoxVisibilityOnOff(string name, bool turnOn, TreeViewType type)
        {
            var view = Manager.CurrentBSO?.Find<ModelViewObject>(TreeViewType.kModelView, name);
            if (view != null)
                view.BoxVisible = turnOn;
        }

        public static void CheckOutObject(string structure, string name, TreeViewItemType type, bool withContents)
        {
        }

        public static void CheckOutPanel(string structure, TreeViewType type)
        {
        }

        public static void CheckOutGroup(string structure, string name)
        {
        }

        public static void AddElementsToWorkPlane(string structure, string name)
        {
        }

        public static void RemoveElementsFromWorkPlane(string structure, string name)
        {
        }

        public static void AddElementsToGroup(string structure, string name)
        {
        }

        public static void RemoveElementsFromGroup(string structure, string name)
        {
        }

        public static void SelectObject(string structure, string name, TreeViewItemType type)
        {
        }

        /// <summary>The host's query dialog; with no dialog here it ends as cancelled (0).</summary>
        public static int ShowQueryProperties(string query, string folder, int run, int reset) => 0;

        public static void ShowModelViewProperties()
        {
        }
    }
}
