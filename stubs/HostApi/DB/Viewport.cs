// Stand-in for the CAD host's data-model API: Viewport, a view placed on a sheet.
namespace Autodesk.Revit.DB
{
    public class Viewport : Element
    {
        public ElementId ViewId { get; set; } = ElementId.InvalidElementId;

        public ElementId SheetId { get; set; } = ElementId.InvalidElementId;
    }
}
