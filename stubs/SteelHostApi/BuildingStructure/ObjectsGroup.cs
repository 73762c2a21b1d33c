// Stand-in for the steel host's managed API: a named group of model objects.
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public class ObjectsGroup : BuildingStructureItem
    {
        public override eObjectType Type() => eObjectType.kObjectsGroup;
    }
}
