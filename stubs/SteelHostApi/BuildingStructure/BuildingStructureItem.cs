// Stand-in for the steel host's managed API: what the objects of a building structure share (the structure, visibility, deletion).
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public class BuildingStructureItem : FilerObject
    {
        public BuildingStructureObject Parent { get; internal set; }

        /// <summary>1 when shown, 0 when hidden.</summary>
        public int Visible { get; set; } = 1;

        /// <summary>Removes the object and its node from its structure.</summary>
        public void DelFromDb()
        {
            if (Parent == null)
                return;
            foreach (var root in Parent.Trees.Values)
                root.RemoveObject(this);
            Parent = null;
        }
    }
}
