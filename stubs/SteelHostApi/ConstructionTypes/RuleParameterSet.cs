// Stand-in for the steel host's modelling API: the parameter set of a joint's rule.
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class RuleParameterSet : Autodesk.AdvanceSteel.CADAccess.FilerObject
    {
    }
}
