// Stand-in for the steel host's modelling API: a folded plate part (PlateFoldRelation).
using Autodesk.AdvanceSteel.ConstructionTypes;
namespace Autodesk.AdvanceSteel.Modelling
{
    public class PlateFoldRelation : AtomicElement
    {

        public FoldedPlate FoldedPlateParent { get; set; }
    }
}
