// Stand-in for the CAD host's data-model API: AttachmentLocation, where a wall is attached to another element.
namespace Autodesk.Revit.DB
{
    public enum AttachmentLocation
    {
        Top,
        Base
    }
}
