// Stand-in for the steel host's managed API: a model view (clip box) of a building structure, possibly belonging to a level.
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public class ModelViewObject : BuildingStructureItem
    {
        public LevelObject Level { get; internal set; }

        /// <summary>Whether the view's box is drawn.</summary>
        public bool BoxVisible { get; set; }

        public override eObjectType Type() => eObjectType.kModelViewObject;
    }
}
