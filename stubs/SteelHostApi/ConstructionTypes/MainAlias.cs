// Stand-in for the steel host's modelling API: the base of parts and compound structures that carry position numbers.
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class MainAlias : ActiveConstructionElement
    {
    }
}
