// Stand-in for the steel host's managed API: a node of a structure's tree: a folder (no object) or an object, with its children.
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public class BuildingStructureTreeObjectData
    {
        private string m_Name;

        internal BuildingStructureTreeObjectData(string name, FilerObject relatedObject)
        {
            m_Name = name;
            RelatedObject = relatedObject;
        }

        /// <summary>The object's name, or the folder's.</summary>
        public string Name
        {
            get { return RelatedObject != null ? RelatedObject.ItemName : m_Name; }
            set { if (RelatedObject != null) RelatedObject.ItemName = value; else m_Name = value; }
        }

        public FilerObject RelatedObject { get; }

        public List<BuildingStructureTreeObjectData> Childs { get; } = new List<BuildingStructureTreeObjectData>();

        internal bool IsFolder => RelatedObject == null;

        /// <summary>Every node below this one, depth first.</summary>
        internal IEnumerable<BuildingStructureTreeObjectData> All()
        {
            foreach (var child in Childs)
            {
                yield return child;
                foreach (var below in child.All())
                    yield return below;
            }
        }

        internal BuildingStructureTreeObjectData Find(string name)
        {
            foreach (var node in All())
                if (node.Name == name)
                    return node;
            return null;
        }

        internal BuildingStructureTreeObjectData ParentOf(string name)
        {
            foreach (var child in Childs)
                if (child.Name == name)
                    return this;
            foreach (var child in Childs)
            {
                var found = child.ParentOf(name);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Removes the node of this object, its children going to the node's parent.</summary>
        internal void RemoveObject(FilerObject item)
        {
            int i = Childs.FindIndex(c => c.RelatedObject == item);
            if (i >= 0)
            {
                var node = Childs[i];
                Childs.RemoveAt(i);
                Childs.InsertRange(i, node.Childs);
                return;
            }
            foreach (var child in Childs)
                child.RemoveObject(item);
        }
    
        /// <summary>The objects of the tree (folders left out).</summary>
        public List<BuildingStructureItem> StructureItems
        {
            get
            {
                var items = new List<BuildingStructureItem>();
                foreach (var node in All())
                    if (node.RelatedObject is BuildingStructureItem item) items.Add(item);
                return items;
            }
        }
}
}
