// Stand-in for the steel host's modelling API: the rule that builds a joint's objects.
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class ConstructionRule : Autodesk.AdvanceSteel.CADAccess.FilerObject
    {
    }
}
