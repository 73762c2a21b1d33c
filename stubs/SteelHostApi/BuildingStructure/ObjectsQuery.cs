// Stand-in for the steel host's managed API: a stored query over model objects.
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public class ObjectsQuery : BuildingStructureItem
    {
        public override eObjectType Type() => eObjectType.kObjectsQuery;
    }
}
