// Stand-in for the CAD host's data-model API: PanelScheduleSheetInstance, a panel schedule placed on a sheet.
namespace Autodesk.Revit.DB.Electrical
{
    public class PanelScheduleSheetInstance : Element
    {
        public ElementId ScheduleId { get; set; } = ElementId.InvalidElementId;
    }
}
