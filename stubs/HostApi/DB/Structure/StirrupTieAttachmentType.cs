// Stand-in for the CAD host's data-model API: StirrupTieAttachmentType, where a stirrup's bends meet the cover.
namespace Autodesk.Revit.DB.Structure
{
    public enum StirrupTieAttachmentType
    {
        InteriorFace,
        ExteriorFace
    }
}
