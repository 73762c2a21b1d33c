// Stand-in for the steel host's modelling API: a folded plate part (PlateFoldRelation).
namespace Autodesk.AdvanceSteel.Modelling
{
    public class PlateFoldRelation : AtomicElement
    {
    }
}
