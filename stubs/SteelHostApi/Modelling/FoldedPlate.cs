// Stand-in for the steel host's modelling API: a folded plate part (FoldedPlate).
using Autodesk.AdvanceSteel.ConstructionTypes;
namespace Autodesk.AdvanceSteel.Modelling
{
    public class FoldedPlate : Plate
    {
        public override bool IsKindOf(eObjectType type) => type == eObjectType.kFolded_Plate || type == eObjectType.kFoldedPlate || base.IsKindOf(type);

        /// <summary>The fold relations that join this plate's parts.</summary>
        public System.Collections.Generic.List<PlateFoldRelation> FoldRelations { get; } = new System.Collections.Generic.List<PlateFoldRelation>();

        public PlateFoldRelation[] GetAllFoldRelations() => FoldRelations.ToArray();
    }
}
