// Stand-in for the steel host's managed API: the building-structure model: ModelViewObject.
namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public class ModelViewObject
    {
    }
}
