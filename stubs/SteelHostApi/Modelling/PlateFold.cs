// Stand-in for the steel host's modelling API: a folded plate part (PlateFold).
namespace Autodesk.AdvanceSteel.Modelling
{
    public class PlateFold : AtomicElement
    {
    }
}
