// Stand-in for the steel host's CAD access API: the base of the host's model objects and its object-type enumeration.
namespace Autodesk.AdvanceSteel.CADAccess
{
    public class FilerObject
    {
        public enum eObjectType
        {
            AstBeam,
            AstPlate,
            IDT_Bolt,
            ASTR_Camera,
            IDT_Studs,
            AstFoldedPlate,
            AstGrating,
            AstSlab,
            AstSpecialPart,
            AstWall,
            IDT_Weld,
            IDT_Connector
        }
    }
}
