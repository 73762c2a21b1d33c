// Stand-in for the steel host's managed API: the structural-member kinds under their stick-model names.
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public static class Enums_Stick
    {
        public const AtomicElement.EStructuralMember Beam_OtherMember = AtomicElement.EStructuralMember.eOtherMember;
    }
}
