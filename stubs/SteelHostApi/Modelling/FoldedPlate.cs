// Stand-in for the steel host's modelling API: a folded plate part (FoldedPlate).
namespace Autodesk.AdvanceSteel.Modelling
{
    public class FoldedPlate : AtomicElement
    {
    }
}
